/*
 * Ribbon and menu commands for the Books module: logging off, creating, editing, saving and
 * validating book definitions and distribution lists, and opening the publication, offline
 * distribution and collection wizards, plus hot-shape and worksheet-generation commands. Most
 * commands first call BooksModuleConnectionManager.Instance.Check() and stop when it returns
 * false. While a command runs, ConnectionManager.BooksConnectionDescriptor is copied into
 * BooksProcessConnectionDescriptor, and the finally block writes it back and then clears the
 * process descriptor. The dialog-based commands also hook BookHelper's loading events to LoadBox
 * and MessageManager.MessageRequested for that same span. Create and edit flows go through a
 * BookDistributionManagerDialog, build a BookStructure, generate an Excel template from it and
 * save it through PublicationManagerBase.Manager. Command errors are logged and shown in a
 * critical error dialog, and only SpecificBookPublicationWizard rethrows them.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

using log4net;
using FPMXLClient.Books;
using FPMXLClient.Common;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Office.WorksheetGeneration;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Collaboration.Distribution.Forms;
using FPMXLClient.UILayer.Collaboration.Publication.Forms;
using FPMXLClient.UILayer.Collection.Forms;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.Publication.Classes;
using FPMXLClient.UILayer.UI;
using FPMXLClient.WPFUILayer;

namespace FPMXLClient
{
	internal static partial class AddIn
	{
		#region FPMXLClient Books module

		/// <summary>
		/// Disconnects only when a Books connection exists; otherwise an information box with the
		/// BooksNotConnected text is shown and nothing is treated as an error.
		/// </summary>
		public static void BooksLogoff()
		{
			try
			{
				if (ConnectionManager.BooksConnected)
				{
					ConnectionManager.DisconnectBooks();
				}
				else
				{
					MessageBoxControler.Show(Resources.BooksNotConnected, Resources.IDS_BOOKS_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}

			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.BooksLogoffFailed, ex);
			}
		}

		/// <summary>
		/// Runs the publication wizard with no preselected book or team; the nulls are placed on
		/// BooksAutomationFakeProvider, and SpecificBookPublicationWizard resets both values to
		/// string.Empty afterwards.
		/// </summary>
		public static void BookPublicationWizard()
		{
			SpecificBookPublicationWizard(null, null);
		}

        /// <summary>
        /// Opens the book publication wizard, with bookName and teamId placed on the static
        /// BooksAutomationFakeProvider before the wizard is created. Both values are reset to
        /// string.Empty in finally, so a later call does not see them.
        /// </summary>
        public static void SpecificBookPublicationWizard(string bookName, string teamId)
        {
            try
            {
                if (!BooksModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                // Route the books layer's loading notifications to LoadBox and its message
                // requests to MessageRequested while the command runs. The finally block removes
                // the same handlers, and this works because a new EventHandler over the same
                // static method compares equal to the one added.
                BookHelper.LoadingUIShow += LoadBox.Show;
                BookHelper.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += new EventHandler(MessageRequested);

                BooksAutomationFakeProvider.BookFileName = bookName;
                BooksAutomationFakeProvider.TeamId = teamId;

                // Snapshot the current Books descriptor as the process descriptor for the duration
                // of the wizard.
                ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;
                using (BookPublicationWizard dialog = new BookPublicationWizard()) {
                    UIHelper.ShowDialog(dialog);
                }
            } catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.BookPublicationWizardFailed, ex);
                // Unlike the other commands here, the error is rethrown after it is logged and
                // shown, so the caller also receives the failure.
                throw;
            }

            finally
            {
                // finally also runs when Check fails and the method returns early, so these resets
                // and handler removals happen on every exit path.
                BooksAutomationFakeProvider.BookFileName = string.Empty;
                BooksAutomationFakeProvider.TeamId = string.Empty;
                BookHelper.LoadingUIShow -= LoadBox.Show;
                BookHelper.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= new EventHandler(MessageRequested);

                // The write-back has to come before the process descriptor is nulled; if the two
                // lines were reversed, BooksConnectionDescriptor would end up null.
                ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
                ConnectionManager.BooksProcessConnectionDescriptor = null;
            }
        }

		/// <summary>
		/// Creates a new book definition through the manager dialog, with the same handler and
		/// descriptor bracketing as the publication wizard, but failures are only logged and shown,
		/// not rethrown.
		/// </summary>
		public static void NewBookDefinition()
		{
            try
            {
                if (!BooksModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                BookHelper.LoadingUIShow += LoadBox.Show;
                BookHelper.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += new EventHandler(MessageRequested);

                ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

                CreateBookTemplateByUI(PublicationType.Book);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.NewBookDefFailed, ex);
            }

            finally
            {

                BookHelper.LoadingUIShow -= LoadBox.Show;
                BookHelper.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= new EventHandler(MessageRequested);

                ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
                ConnectionManager.BooksProcessConnectionDescriptor = null;
            }

		}

		/// <summary>
		/// Opens an existing book definition file and lets the user edit and save it, with the same
		/// bracketing as NewBookDefinition.
		/// </summary>
		public static void EditBookDefinition()
		{
			try
			{
				if (!BooksModuleConnectionManager.Instance.Check())
				{
					return;
				}

                BookHelper.LoadingUIShow += LoadBox.Show;
                BookHelper.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += new EventHandler(MessageRequested);

                ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

                ReadAndChangeBookTemplateByUI(PublicationType.Book);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.OpenBookDefFailed, ex);
            }

            finally
            {
                BookHelper.LoadingUIShow -= LoadBox.Show;
                BookHelper.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= new EventHandler(MessageRequested);

                ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
                ConnectionManager.BooksProcessConnectionDescriptor = null;
            }
		}

		/// <summary>
		/// Shows the manager dialog with no starting template, since bookTemplate is still null at
		/// Initialize, and in distribution-list mode when publicationType is DistributionList. Any
		/// result other than OK returns at once. OK with an invalid dialog leaves bookTemplate
		/// null, and the check after the using block turns that into a silent return.
		/// </summary>
		private static void CreateBookTemplateByUI(PublicationType publicationType)
		{
			BookTemplate bookTemplate = null;
			using (BookDistributionManagerDialog dialog = new BookDistributionManagerDialog()) {
			    dialog.Initialize(ConnectionManager.BooksProcessConnection, ConnectionManager.GetBookProcessApplication(), publicationType == PublicationType.DistributionList, bookTemplate);

			    DialogResult result = UIHelper.ShowDialog(dialog);
			    if (result == DialogResult.OK)
			    {
			        if (dialog.IsValid)
			        {
			            bookTemplate = dialog.BookTemplate;
			        }
			    }
			    else
			    {
			        return;
			    }
			}
			if (bookTemplate == null)
				return;

			// From the confirmed template, build its structure, generate an Excel workbook and
			// make it active before saving it under the structure's name. SavePublicationFileAs is
			// given no file reference, so the workbook must be active first. The generated file is
			// closed once the save returns.
			BookStructure bookStructure = BookStructureManager.GetBookStructure(bookTemplate, false);
			ExcelTemplateGenerator excelGenerator = new ExcelTemplateGenerator();
			IOfficeFile excelFile = excelGenerator.ExcelTemplateGeneration(bookStructure, publicationType);
			excelFile.SetAsActiveDocument();
			PublicationManagerBase.Manager.SavePublicationFileAs(publicationType, false, bookStructure.Name);
			excelFile.Close();
		}

		/// <summary>
		/// Lets the user open a saved book or distribution list, rebuilds its template from the
		/// workbook, and passes it to EditAndSaveTemplate with the file's local path as the place
		/// to rewrite it. A null workbook or a null structure ends the command with no message.
		/// </summary>
		private static void ReadAndChangeBookTemplateByUI(PublicationType publicationType)
		{
			string localPath;
			Workbook wkBook = PublicationManagerBase.Manager.OpenPublicationFile( publicationType, out localPath);
			if (wkBook == null)
				return;

			BookStructure bookStructure = BookStructureManager.CreateBookStructure(publicationType, localPath, wkBook, true);
			if (bookStructure == null)
				return;

			BookTemplate bookTemplate = BookTemplateManager.GetBookTemplate(bookStructure, false);

			EditAndSaveTemplate(publicationType, ref bookTemplate, localPath);
		}

		/// <summary>
		/// Shows the manager dialog prefilled with bookTemplate, regenerates the Excel file from
		/// the result, and saves it either back to pathToTemporarySave or under a new name. The ref
		/// parameter takes the dialog's template only on OK with a valid dialog and a non-null
		/// template. OK on an invalid dialog keeps the incoming template and still regenerates and
		/// saves it, while any other result returns without saving.
		/// </summary>
		private static void EditAndSaveTemplate(PublicationType publicationType, ref BookTemplate bookTemplate, string pathToTemporarySave)
		{
			using (BookDistributionManagerDialog dialog = new BookDistributionManagerDialog())
			{
				dialog.Initialize(ConnectionManager.BooksProcessConnection, ConnectionManager.GetBookProcessApplication(), publicationType == PublicationType.DistributionList, bookTemplate);

				DialogResult result = UIHelper.ShowDialog(dialog);
				if (result == DialogResult.OK)
				{
					if (dialog.IsValid)
					{
						if (dialog.BookTemplate != null)
						{
							bookTemplate = dialog.BookTemplate;
						}
					}
				}
				else
				{
					return;
				}
				// Read while the dialog is still alive, because the choice picks between the
				// in-place save and the save-as branch below.
				bool saveAs = dialog.IsSaveAsRequested;

				BookStructure bookStructure = BookStructureManager.GetBookStructure(bookTemplate, false);
				ExcelTemplateGenerator excelGenerator = new ExcelTemplateGenerator();
				IOfficeFile excelFile = excelGenerator.ExcelTemplateGeneration(bookStructure, publicationType);
				excelFile.SetAsActiveDocument();
				// Give the generated file the Books process connection's descriptor as its default
				// connection.
				excelFile.SetDefaultConnectionDescriptor(ConnectionManager.BooksProcessConnection.GetConnectionDescriptor(), true);

				_Application ecxellApp =OfficeApplicationManager.GetExcelApplication();
				// Capture the user's DisplayAlerts value so the finally block can restore it
				// whether or not the save throws. Alerts stay off for the save steps.
				bool displayAlerts = ecxellApp.DisplayAlerts;
				OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();
				try
				{

				if (!saveAs)
				{
					// For the in-place save, delete any existing file at the local path and then
					// SaveAs there, so the regenerated workbook replaces the opened one.
					// SavePublicationFile is then called for this type.
					if (System.IO.File.Exists(pathToTemporarySave))
					{
						System.IO.FileInfo tmpFile = new System.IO.FileInfo(pathToTemporarySave);
						tmpFile.Delete();
					}
					excelFile.SaveAs(pathToTemporarySave);
				}

				// The save-as path skips the local overwrite and lets the publication manager save
				// under the structure's name.
				if (saveAs)
				{
					PublicationManagerBase.Manager.SavePublicationFileAs(publicationType, false, bookStructure.Name);

				}
				else
				{
					PublicationManagerBase.Manager.SavePublicationFile(publicationType, false);
				}

				}
				finally
				{
					OfficeApplicationManager.OfficeApplication.SetDisplayAlert(displayAlerts);
				}
				// Close comes after the finally block, so it runs only when the save steps finish
				// without an exception.
				excelFile.Close();
			}		
		}

		/// <summary>
		/// Saves the book definition through PublicationManagerBase.Manager.SavePublicationFile.
		/// Only the descriptor snapshot is set up here, and no loading or message handlers are
		/// hooked.
		/// </summary>
		public static void SaveBookDefinition()
		{
			try
			{
				if (!BooksModuleConnectionManager.Instance.Check())
				{
					return;
				}

				ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

				PublicationManagerBase.Manager.SavePublicationFile(PublicationType.Book, true);
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.SaveBookDefFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}

		/// <summary>
		/// Same bracketing as SaveBookDefinition, but calls SavePublicationFileAs with no name
		/// argument.
		/// </summary>
		public static void SaveBookDefinitionAs()
		{
			try
			{
				if (!BooksModuleConnectionManager.Instance.Check())
				{
					return;
				}

				ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

				PublicationManagerBase.Manager.SavePublicationFileAs(PublicationType.Book, true);
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.SaveBookDefFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}


		/// <summary>
		/// Validation goes through BookManagerProvider.Manager rather than the publication manager
		/// used for saving.
		/// </summary>
		public static void ValidateBookDefinition()
		{
			try
			{
				if (!BooksModuleConnectionManager.Instance.Check())
				{
					return;
				}

				ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

                BookManagerProvider.Manager.Validate(PublicationType.Book, true);
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.ValidateBookDefFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}


		/// <summary>
		/// Distribution lists reuse the book creation flow. PublicationType.DistributionList
		/// switches the manager dialog into its distribution-list mode and also selects the type
		/// used for generation and saving. The failure message is the same resource as for new
		/// books.
		/// </summary>
		public static void NewDistributionList()
		{
            try
            {
                if (!BooksModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                BookHelper.LoadingUIShow += LoadBox.Show;
                BookHelper.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += new EventHandler(MessageRequested);

                ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

                CreateBookTemplateByUI(PublicationType.DistributionList);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.NewBookDefFailed, ex);
            }

            finally
            {

                BookHelper.LoadingUIShow -= LoadBox.Show;
                BookHelper.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= new EventHandler(MessageRequested);
                ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
                ConnectionManager.BooksProcessConnectionDescriptor = null;
            }
		}

		/// <summary>
		/// Edit counterpart of NewDistributionList; it shares ReadAndChangeBookTemplateByUI with
		/// book editing, and its error text is OpenBookDefFailed.
		/// </summary>
		public static void EditDistributionList()
		{
            try
            {
                if (!BooksModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                BookHelper.LoadingUIShow += LoadBox.Show;
                BookHelper.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += new EventHandler(MessageRequested);

                ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

                ReadAndChangeBookTemplateByUI(PublicationType.DistributionList);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.OpenBookDefFailed, ex);
            }

            finally
            {
                BookHelper.LoadingUIShow -= LoadBox.Show;
                BookHelper.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= new EventHandler(MessageRequested);

                ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
                ConnectionManager.BooksProcessConnectionDescriptor = null;
            }
		}

		/// <summary>
		/// Saves with PublicationType.DistributionList, and the error text reuses
		/// SaveBookDefFailed.
		/// </summary>
		public static void SaveDistributionList()
		{
			try
			{
				if (!BooksModuleConnectionManager.Instance.Check())
				{
					return;
				}

				ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

				PublicationManagerBase.Manager.SavePublicationFile(PublicationType.DistributionList, true);
			}

			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.SaveBookDefFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}

		/// <summary>
		/// Save-as counterpart for distribution lists, with the same descriptor bracketing and
		/// error text.
		/// </summary>
		public static void SaveDistirbutionListAs()
		{
			try
			{
				if (!BooksModuleConnectionManager.Instance.Check())
				{
					return;
				}

				ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

				PublicationManagerBase.Manager.SavePublicationFileAs(PublicationType.DistributionList, true);
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.SaveBookDefFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}

		/// <summary>
		/// Validates a distribution list through the same manager as books, with the same failure
		/// message.
		/// </summary>
		public static void ValidateDistributionList()
		{
			try
			{
				if (!BooksModuleConnectionManager.Instance.Check())
				{
					return;
				}

				ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

                BookManagerProvider.Manager.Validate(PublicationType.DistributionList, true);
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.ValidateBookDefFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}

		#endregion // FPMXLClient Books module

		/// <summary>
		/// Opens the offline distribution wizard only when the Books connection check passes. The
		/// snapshot is taken only on that path, but finally writes back and clears the descriptors
		/// on every exit.
		/// </summary>
		public static void OfflineDstribWizardButton()
		{
			try
			{
				if (BooksModuleConnectionManager.Instance.Check())
				{
					ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;

					using (BookDistributionWizard dialog = new BookDistributionWizard())
					{
						UIHelper.ShowDialog(dialog);
					}
				}
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.OfflineDstribWizardButtonFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}

        /// <summary>
        /// Opens the offline distribution wizard with fileName placed on
        /// BooksAutomationFakeProvider.BookFileName, which the inner finally clears. This variant
        /// takes no descriptor snapshot and hooks no handlers.
        /// </summary>
        public static void SpecificFileOfflineDstribWizardButton(string fileName)
        {
            try
            {
                if (BooksModuleConnectionManager.Instance.Check())
                {

                    BooksAutomationFakeProvider.BookFileName = fileName;
                    try
                    {

                    using (BookDistributionWizard dialog = new BookDistributionWizard())
                    {
                        UIHelper.ShowDialog(dialog);
                    }

                    }
                    finally
                    {
                        BooksAutomationFakeProvider.BookFileName = string.Empty;
                    }
                }

            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.OfflineDstribWizardButtonFailed, ex);
            }

        }

		/// <summary>
		/// Opens the collection wizard with the same descriptor bracketing as the offline
		/// distribution wizard, and its failure message reuses OfflineDstribWizardButtonFailed.
		/// </summary>
		public static void CollectionWizardButton()
		{
			try
			{
				if (BooksModuleConnectionManager.Instance.Check())
				{
					ConnectionManager.BooksProcessConnectionDescriptor = ConnectionManager.BooksConnectionDescriptor;
				    
				    using (CollectionWizard dialog = new CollectionWizard())
				    {
				        UIHelper.ShowDialog(dialog);
				    }
				}
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.OfflineDstribWizardButtonFailed, ex);
			}

			finally
			{
				ConnectionManager.BooksConnectionDescriptor = ConnectionManager.BooksProcessConnectionDescriptor;
				ConnectionManager.BooksProcessConnectionDescriptor = null;
			}
		}

		/// <summary>
		/// Generates a worksheet with no Books connection check and no descriptor handling.
		/// </summary>
		public static void WorksheetGenerationButton()
		{
			try
			{
				ExcelSheetGeneration excelGeneration = new ExcelSheetGeneration();
				excelGeneration.GenerateSheet();
			}

			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.WorksheetGenerationFailed, ex);
			}
		}

		/// <summary>
		/// Adds a hot shape of type DataCell and then calls RefreshHotlinkInTaskPane. The member
		/// and report variants below differ only in the HotShapeType they pass.
		/// </summary>
		public static void AddDataCellLink()
		{
			try
			{
				ShapesManager lManager = new ShapesManager();
				lManager.AddHotShape(HotShapeType.DataCell);
				RefreshHotlinkInTaskPane();
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
		}

		public static void AddMemberCellLink()
		{
			try
			{
				ShapesManager lManager = new ShapesManager();
				lManager.AddHotShape(HotShapeType.MemberCell);
				RefreshHotlinkInTaskPane();
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
		}

		public static void AddReportCellLink()
		{
			try
			{
				ShapesManager lManager = new ShapesManager();
				lManager.AddHotShape(HotShapeType.ReportCell);
				RefreshHotlinkInTaskPane();
			}
			catch (Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Resources.IDS_ADDIN_EVHOT_ERROR, ex);
			}
		}
	}
}
