/*
 * Supplies fixed sample values for an action-link view model so a designer can show it without
 * live data. The parameterless constructor fills defaults that look like an active Excel target
 * link. BuildTarget and BuildRelated start from those defaults and overwrite some of them to make
 * the target or related variant. Both Initialize methods are empty, so an instance keeps the
 * values it was built with.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Interfaces.Bpf;
using WPFUILayer.ViewModel;

namespace FPMXLClient.Design.TaskPane.Bpf
{
    public class DesignTimeActionLinkViewModel : EPMViewModelBase, IActionLinkViewModel, INotifyPropertyChanged
    {
        public bool IsEnabled { get; private set; }
        public bool IsActive { get; private set; }
        public bool IsHelpVisible { get; private set; }
        public ActionLinkDocumentType DocumentType { get; private set; }
        public bool AllowIcons { get; private set; }
        public string Text { get; private set; }
        public string HelpText { get; private set; }
        public bool IsHelpTextHtml { get; private set; }
        public ICommand ExecuteCommand { get; private set; }

        /// <summary>
        /// Both factory methods run these defaults first, because their object initializers run
        /// after this constructor.
        /// </summary>
        public DesignTimeActionLinkViewModel()
        {
            IsEnabled = true;
            AllowIcons = true;
            IsHelpVisible = true;
            IsHelpTextHtml = false;
            DocumentType = ActionLinkDocumentType.Excel;
            HelpText = "Help !";
            Text = "Open specific input form";
            IsActive = true;
        }

        /// <summary>
        /// The object initializer can use the private setters because it is inside the class. Only
        /// the text, active state and document type come from the caller; the other values match
        /// the constructor.
        /// </summary>
        public static DesignTimeActionLinkViewModel BuildTarget(String text, bool isActive, ActionLinkDocumentType documentType)
        {
            return new DesignTimeActionLinkViewModel
            {
                IsEnabled = true,
                AllowIcons = true,
                IsHelpVisible = true,
                IsHelpTextHtml = false,
                DocumentType = documentType, 
                HelpText = "Help !",
                Text = text,
                IsActive = isActive
            };
        }

        /// <summary>
        /// Hides icons and help and sets the document type to Undefined. HelpText and IsActive are
        /// not set here, so they keep the constructor's "Help !" and true.
        /// </summary>
        public static DesignTimeActionLinkViewModel BuildRelated(String text)
        {
            return new DesignTimeActionLinkViewModel
            {
                IsEnabled = true,
                AllowIcons = false,
                IsHelpVisible = false,
                IsHelpTextHtml = false,
                DocumentType = ActionLinkDocumentType.Undefined,
                Text = text
            };
        }

        /// <summary>
        /// Both initializers ignore their arguments and change nothing.
        /// </summary>
        public void InitializeRelated(IActionLink actionLink, IActionLink targetActionLink)
        {
        }

        public void InitializeTarget(IActionLink actionLink, bool isActive)
        {

        }
    }
}
