/*
 * Small contracts a ribbon control can implement: an identifier, plus one method for each callback
 * kind, such as action, change, enabled, visible, label, image and toggle press.
 */
using Talsarix.WebClient;

namespace Talsarix.ExtensionWrapper.ControlsInterface
{
    public interface IControl
    {
        string Id { get; }
    }

    public interface IOnAction
    {
        void OnAction();
    }

    public interface IOnChange
    {
        void OnChange();
    }

    public interface IOnGetEnabled
    {
        bool OnGetEnabled();
    }

    public interface IOnGetImageMso
    {
        T getImageMso<T>();
    }

    public interface IOnGetLabel
    {
        void OnGetLabel();
    }

    public interface IOnGetVisible
    {
        bool OnGetVisible();
    }

    public interface IOnPressedAction
    {
        void OnPressedAction(bool pressed);
    }

}
