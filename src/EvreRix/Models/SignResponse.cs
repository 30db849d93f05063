namespace EvreRix.Models
{
    /// <summary>
    /// The server API's answer to a sign-in.
    /// </summary>
    public class SignResponse
    {
        public bool success;
        public string name;
    }
}
