namespace BrileRa.Models
{
    /// <summary>
    /// Wraps a messenger payload.
    /// </summary>
    public class Message<T>
    {
        public T Data { get; set; }
    }
}
