namespace MelbeTor.Models
{
    /// <summary>
    /// Outcome of a server call: Code and Message come from the server, IsSuccess from the client.
    /// </summary>
    public class Response
    {
        public bool IsSuccess { get; set; }

        public int Code { get; set; }

        public string Message { get; set; }
    }
}
