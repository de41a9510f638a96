// Stand-in for Firebase.Messaging.FirebaseMessaging (Xamarin.Firebase.Messaging): the install's
// registration token for push messages. The token is made on the first request and kept in a file
// in the app's personal folder, so it stays the same until the app is installed afresh or the
// token is deleted.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        static string TokenFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".firebase-messaging-token");

        public Task<string> GetToken()
        {
            lock (this)
            {
                if (!File.Exists(TokenFile))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(TokenFile));
                    File.WriteAllText(TokenFile, Guid.NewGuid().ToString("N"));
                }
                return Task.FromResult(File.ReadAllText(TokenFile));
            }
        }

        public Task DeleteToken()
        {
            lock (this)
            {
                File.Delete(TokenFile);
            }
            return Task.CompletedTask;
        }
    }
}
