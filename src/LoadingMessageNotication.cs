/*
 * Carries a message string under the fixed loading-message name; only the constructor sets
 * Message, because its setter is private.
 */
using SELSAVIO.MVC;

public class LoadingMessageNotication : Notification
{
    public const string LOADING_MESSAGE = "loadingMessageNotication";

    public LoadingMessageNotication(string message)
        : base(LOADING_MESSAGE)
    {
        this.Message = message;
    }

    public string Message { get; private set; }
}
