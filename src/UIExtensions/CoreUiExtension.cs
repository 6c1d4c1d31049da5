using System;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.Common.Properties;
using System.Windows.Forms;
using stdole;
using System.Drawing;
using System.ComponentModel.Composition;

namespace FPMXLClient.UIExtensions
{
    /// <summary>
    /// Класс описывает интерфейсную часть плагина CoreUiExtension
    /// </summary>
    [Export(typeof(IEpmUIExtensibility))]
    public class CoreUiExtension : IEpmUIExtensibility
    {
        /// <summary>
        /// Класс для конвертирования представлений экземпляров классов, находящихся в пространстве имен System.Drawing
        /// и System.Windows.Forms в представления экземпляров класса, находящихся в пространстве имен
        /// stdole и обратно
        /// </summary>
        internal class AxHostConverter : AxHost
        {
            private AxHostConverter()
                : base(string.Empty)
            {
            }
            public static IPictureDisp ImageToPictureDisp(Image image)
            {
                return (IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
            }
            public static Image PictureDispToImage(IPictureDisp pictureDisp)
            {
                return AxHost.GetPictureFromIPicture(pictureDisp);
            }
        }
        #region IEpmUIExtensibility Members
        /// <summary>
        /// Свойство возвращает наименование приложения
        /// </summary>
        public string ProductName
        {
            get { return Resources.IDS_ABOUT_BOX_TITLE; }
        }
        /// <summary>
        /// Свойство возвращает описание продукта для окна "О программе"
        /// </summary>
        public string ProductCopyright
        {
            get { return Resources.IDS_ABOUT_BOX_DESCRIPTION; }
        }
        /// <summary>
        /// Свойство возвращает логотип программы
        /// </summary>
        public IPictureDisp ProductLogo
        {
            get { return AxHostConverter.ImageToPictureDisp(InvariantResources.LogonHeader); }
        }
        /// <summary>
        /// Свойство возвращает логотип компании
        /// </summary>
        public IPictureDisp CompanyLogo
        {
            get { return AxHostConverter.ImageToPictureDisp(InvariantResources.LogonSAPlogo); }
        }
        /// <summary>
        /// Свойство возвращает приоритет порядка
        /// </summary>
        public uint PriorityOrder
        {
            get { return 0; }
        }
        /// <summary>
        /// Свойство возвращает название плагина
        /// </summary>
        public string Caption
        {
            get { return "EpmCoreUIExtension"; }
        }
        /// <summary>
        /// Свойство возвращает описание плагина
        /// </summary>
        public string Description
        {
            get { return "EpmCoreUIExtension"; }
        }
        /// <summary>
        /// Свойство возвращает тип приложения
        /// </summary>
        public CompatibleOfficeApplicationType Type
        {
            get { return CompatibleOfficeApplicationType.Excel; }
        }
        #endregion
    }
}
