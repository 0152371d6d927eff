namespace MelbeTor.Models
{
    /// <summary>
    /// Where the user's badge is printed; NamePrint is empty while it is pending.
    /// </summary>
    public class PrintingByUserModel
    {
        public string NamePrint { get; set; }
    }
}
