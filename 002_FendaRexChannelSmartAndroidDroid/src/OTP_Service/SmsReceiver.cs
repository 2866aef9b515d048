/*
 * Asks Google Play services to start the SMS Retriever, then handles the broadcast it sends when a
 * message arrives. ListenToSmsRetriever has to run before any SMS_RETRIEVED broadcast can reach
 * SmsReceiver. The receiver checks the action and status, keeps messages that contain "#", takes
 * the first run of digits and passes it to Utilities.Notify under Events.VerificationCode. Any
 * exception inside OnReceive is caught and dropped.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Android.Gms.Tasks;
using Android.OS;
using Android.Runtime;
using FendaRex.Elnovia.OTP_Service;
using Java.Lang;
using Newtonsoft.Json;
using Exception = System.Exception;

[assembly: Xamarin.Forms.Dependency(typeof(FendaRex.Elnovia.Droid.OTP_Service.ListenToSms))]

namespace FendaRex.Elnovia.Droid.OTP_Service
{
	public class ListenToSms : IListenToSmsRetriever
	{
		public void ListenToSmsRetriever()
		{
            // The success and failure listeners have empty bodies, so the caller gets no signal on
            // whether the retriever started.
            Task task = SmsRetriever.GetClient(global::Android.App.Application.Context).StartSmsRetriever();
            task.AddOnSuccessListener(new SuccessListener());
            task.AddOnFailureListener(new FailureListener());
        }
		
		
		private class SuccessListener: Java.Lang.Object, IOnSuccessListener
		{
            public void OnSuccess(Java.Lang.Object result)
            {
            }
        }

		private class FailureListener : Java.Lang.Object, IOnFailureListener
        {
            public void OnFailure(Java.Lang.Exception e)
            {
            }
        }
	}
	
	/// <summary>
	/// Only senders holding the Play services SEND permission can deliver this broadcast to the
	/// exported receiver.
	/// </summary>
	[IntentFilter(new[] { "com.google.android.gms.auth.api.phone.SMS_RETRIEVED" })]
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = "com.google.android.gms.auth.api.phone.permission.SEND")]
    
    public class SmsReceiver : BroadcastReceiver
    {
	    // A message counts as a one-time-code message if it contains any entry in this set.
	    private static readonly string[] OtpMessageBodyKeywordSet = { "#" };

	    public override void OnReceive(Context context, Intent intent)
	    {
		    try
		    {
			    if (intent.Action != SmsRetriever.SmsRetrievedAction) { return; }

			    Bundle extras = intent.Extras;
			    if (extras == null) { return; }

			    Statuses status = (Statuses)extras.Get(SmsRetriever.ExtraStatus);
			    // Only Success and Timeout are handled; any other status code leaves the switch
			    // without doing anything.
			    switch (status.StatusCode)
			    {
				    case global::Android.Gms.Common.Apis.CommonStatusCodes.Success:
					    // Get SMS message contents
					    string message = (string)extras.Get(SmsRetriever.ExtraSmsMessage);
					    // Example: "Code #48213 expires in 10 min" contains "#", so it goes on,
					    // and ExtractNumber returns "48213".
					    bool isOtpMessage = OtpMessageBodyKeywordSet.Any(k => message.Contains(k));
					    if (!isOtpMessage) { return; }
					    // Extract one-time code from the message and pass it on to the app.
					    var code = ExtractNumber(message);
                        
					    Utilities.Notify(Events.VerificationCode, code);
					    break;
				    case CommonStatusCodes.Timeout:
					    // Waiting for SMS timed out
					    break;
			    }
		    }
		    catch (Exception)
		    {
		    }
        }
        
        private static string ExtractNumber(string text)
        {
            // A null or empty message gives "". Only the first digit run counts, so "ref 12 code
            // 345" gives "12", and text with no digits gives "".
            return string.IsNullOrEmpty(text) ? "" : Regex.Match(text, @"\d+").Value;
        }
    }
}
