#pragma warning disable 1591

namespace PrileBex.Droid {
    
    
    /// <summary>
    ///  A partir de projetos de portabilidade, use esta classe para empregar as classes Resources do Android no código comum
    /// </summary>
    public partial class Resource {
        #region R.style class
        public partial class Style {
            static Style() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Style() {
            }
        }
        #endregion
        
        #region R.xml class
        public partial class Xml {
            
            // aapt resource value: 0x7f080000
            public const int xamarin_essentials_fileprovider_file_paths = 2131230720;
            
            static Xml() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Xml() {
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
