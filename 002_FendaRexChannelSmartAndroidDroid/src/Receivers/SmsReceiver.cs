/*
 * Declares an empty SmsReceiver class with no members; the retriever broadcast is handled by the
 * OTP_Service SmsReceiver instead.
 */
using System.CodeDom;
using FendaRex.Elnovia.Droid;
using FendaRex.Elnovia.Droid.OTP_Service;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Android.Gms.Tasks.Tasks;

namespace FendaRex.Elnovia.Droid.Receivers
{
	public class SmsReceiver
	{
	} 
}
