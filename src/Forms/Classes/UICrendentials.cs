/*
 * Holds a user name, password and language that a login screen binds to, and raises
 * PropertyChanged whenever one of them actually changes. Values come in through the setters or
 * through SetFromCredentials, which decrypts stored credentials, and go out through
 * GetCrendentials as a new Credentials object.
 */
using System.Linq;
using System.ComponentModel;
using FPMXLClient.Common;

namespace FPMXLClient.Forms.Classes
{
    public class UICrendentials : INotifyPropertyChanged
    {
        private string _userName;
        private string _password;
        private string _language;

        /// <summary>
        /// Username for ui crendentials.
        /// </summary>
        public string UserName 
        {
            get
            {
                return _userName;
            }
            set
            {
                // String inequality compares text, so assigning the same value again raises no
                // event; setting "abc" twice notifies only once.
                if(_userName != value)
                {
                    _userName = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UICrendentials>(ui => ui.UserName));
                }
            }
        }

        /// <summary>
        /// Password for ui crendentials.
        /// </summary>
        public string Password 
        {
            get
            {
                return _password;
            }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UICrendentials>(ui => ui.Password));
                }
            }
        
        }

        /// <summary>
        /// Language for do ui crendentials.
        /// </summary>
        public string Language 
        { 
            get
            {
                return _language;
            }
            set
            {
                if(_language != value)
                {
                    _language = value;
                    OnPropertyChanged(PropertyHelper.GetPropertyName<UICrendentials>(ui => ui.Language));
                }
            }
        }

        /// <summary>
        /// Gets the credentials.
        /// </summary>
        public Credentials GetCrendentials()
        {
            // User name, password and language are passed, so Language is carried into the result.
            return new Credentials(_userName, _password, _language);
        }

        /// <summary>
        /// Sets from the credentials.
        /// </summary>
        public void SetFromCredentials(Credentials credentials)
        {
            // Assigns through the setters rather than the fields, so a bound screen is notified of
            // each value that differs; a null credentials argument throws NullReferenceException
            // here.
            UserName = credentials.GetUserDecrypt();
            Password = credentials.GetPasswordDecrypt();
            Language = credentials.Language;
        }


        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so this check skips raising it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
