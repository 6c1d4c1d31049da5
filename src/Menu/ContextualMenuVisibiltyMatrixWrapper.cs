using System.ComponentModel.Composition;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.Menu
{
    /// <summary>
    /// Класс осуществляет доступ к методам матричной схемы видимости пунктов контекстного меню
    /// </summary>
    public class ContextualMenuVisibiltyMatrixWrapper : IContextualMenuVisibiltyMatrix
    {
        #region IContextualMenuVisibiltyMatrix Members
        /// <summary>
        /// Метод определяет видимость пункта контекстного меню в зависимости от контекстного состояния
        /// </summary>
        /// <param name="itemId">Идентификатор пункта</param>
        /// <param name="contextualState">Контекстное состояние</param>
        /// <returns>Возвращает значение True - пункт видим, False - пункт не видим</returns>
        public bool IsMenuVisible(NativeContextualMenuItemId itemId, int contextualState)
        {
            return ContextualMenuVisibiltyMatrix.IsMenuVisible(itemId, contextualState);
        }
        #endregion
    }
}
