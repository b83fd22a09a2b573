/// <summary>
/// The battle's message bus: listeners hear every event raised in the scene.
/// </summary>
public class EventBus
{
    public enum EventType
    {
        Die,
    }

    public delegate void Listener(EventType type, object param);

    public Listener listeners;

    public void Raise(EventType type, object param)
    {
        if (listeners != null)
        {
            listeners(type, param);
        }
    }
}
