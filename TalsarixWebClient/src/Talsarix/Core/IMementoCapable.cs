/*
 * Saving and restoring an object's state as Properties, plus a property-change handler type.
 */
namespace Talsarix.Core
{
    public interface IMementoCapable
    {
        Properties CreateMemento();
        void SetMemento(Properties memento);
    }

    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
}
