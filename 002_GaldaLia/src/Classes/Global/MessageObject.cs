namespace GaldaLia.Classes.Global
{
    /// <summary>
    /// A message answer of the API: its status and errors, as in an error answer.
    /// </summary>
    public class MessageObject : ErrorObject
    {
    }
}
