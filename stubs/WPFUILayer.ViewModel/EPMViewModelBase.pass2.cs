// Stand-in for WPFUILayer.ViewModel.EPMViewModelBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace WPFUILayer.ViewModel
{
    public partial class EPMViewModelBase
    {
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        /// <summary>Stores the value in the field and raises PropertyChanged when it changed; true when it changed.</summary>
        public bool SetProperty<T>(string propertyName, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public bool SetProperty<T>(Expression<Func<T>> propertyExpression, ref T field, T value)
        {
            return SetProperty(GetPropertyName(propertyExpression), ref field, value);
        }

        /// <summary>The first error set on a property, empty when there is none.</summary>
        public string Error
        {
            get
            {
                foreach (string error in _errors.Values)
                {
                    return error;
                }
                return string.Empty;
            }
        }

        public string this[string propertyName]
        {
            get
            {
                string error;
                return propertyName != null && _errors.TryGetValue(propertyName, out error) ? error : string.Empty;
            }
        }

        public void SetError<T>(Expression<Func<T>> propertyExpression, string error)
        {
            string propertyName = GetPropertyName(propertyExpression);
            _errors[propertyName] = error;
            RaisePropertyChanged(propertyName);
            RaisePropertyChanged("Error");
        }

        public void CleanError<T>(Expression<Func<T>> propertyExpression)
        {
            string propertyName = GetPropertyName(propertyExpression);
            if (_errors.Remove(propertyName))
            {
                RaisePropertyChanged(propertyName);
                RaisePropertyChanged("Error");
            }
        }
    }
}
