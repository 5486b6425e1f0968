/*
 * Holds the web view source for binding. PropertyChanged fires only when the new value differs
 * from the old one by object.Equals, so assigning the same source again notifies nobody.
 * CallerMemberName supplies the name Source.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Microsoft.Maui.Controls;

namespace RenroVia.Common.ViewModels
{
    internal class MainPageViewModel : INotifyPropertyChanged
    {
        private WebViewSource source;
        public event PropertyChangedEventHandler PropertyChanged;
        public WebViewSource Source
        {
            get { return source; }
            set
            {
                if (!object.Equals(source, value))
                {
                    source = value;
                    OnPropertyChanged();
                }

            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
