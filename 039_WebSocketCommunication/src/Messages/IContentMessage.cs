namespace WebSocketCommunication.Messages
{
    /// <summary>
    /// Marks a type that may travel as the content of a <see cref="WebSocketMessage{T}"/>.
    /// </summary>
    public interface IContentMessage
    {
    }
}
