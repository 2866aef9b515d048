using Xamarin.Forms;

namespace FendaRex.Elnovia.OTP_Service
{
    /// <summary>
    /// Starts the platform's SMS retriever (Android: ListenToSms), found through DependencyService.
    /// </summary>
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }

    public enum Events
    {
        VerificationCode
    }

    public static class Utilities
    {
        /// <summary>
        /// Sends the event's name as a MessagingCenter message from the Application; subscribers use
        /// Subscribe&lt;Application, T&gt;(subscriber, "VerificationCode", ...).
        /// </summary>
        public static void Notify<T>(Events e, T arg) => MessagingCenter.Send(Application.Current, e.ToString(), arg);
    }
}
