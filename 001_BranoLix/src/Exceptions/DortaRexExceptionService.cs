using alraRa.Utils.Message;

namespace BranoLix.Exceptions
{
    /// <summary>
    /// Holds the service that shows messages to the user; a caller may set another one.
    /// </summary>
    public static class DortaRexExceptionService
    {
        public static IMessageService MessageBoxService { get; set; } = new alraRa.Utils.Message.MessageBoxService();
    }
}
