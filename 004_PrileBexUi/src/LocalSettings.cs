/*
 * Stores a subscription flag in Xamarin.Essentials Preferences, so it survives restarts, and
 * raises PropertyChanged only when a set actually changes the stored value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using System.ComponentModel;
using Xamarin.Forms;

namespace PrileBex.Ui
{
    public class LocalSettings : ILocalSettings, INotifyPropertyChanged
    {
        public bool IsSubscribed
        {
            get => Preferences.Get(nameof(IsSubscribed), false);
            set
            {
                // The getter reads Preferences, so setting true while true is already stored
                // returns here without writing or notifying.
                if (IsSubscribed == value)
                {
                    return;
                }

                if (value == Preferences.Get(nameof(IsSubscribed), false))
                {
                    return;
                }

                Preferences.Set(nameof(IsSubscribed), value);

                OnPropertyChanged(nameof(IsSubscribed));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when no argument is given.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string
            propertyName = null)
            => PropertyChanged?.Invoke(this,
                new PropertyChangedEventArgs(propertyName));
    }
}
