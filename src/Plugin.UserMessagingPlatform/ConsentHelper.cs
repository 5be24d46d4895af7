/*
 * Gathers user consent on Android through the User Messaging Platform and reports whether ads may
 * be requested. The caller awaits the task returned by AskConsent, which stores the activity and a
 * new completion source in fields shared with the callbacks. It then requests a consent info
 * update, with this helper as both listeners. On success the form is loaded and shown if required,
 * and a failed update or a dismissed form completes the task with CanRequestAds.
 */
using Android.App;
using Xamarin.Google.UserMesssagingPlatform;

namespace UMP
{
    public class ConsentHelper :
    Java.Lang.Object,
    IConsentInformationOnConsentInfoUpdateSuccessListener,
    IConsentInformationOnConsentInfoUpdateFailureListener,
    IConsentFormOnConsentFormDismissedListener
    {
        /// <summary>
        /// Created on the first read of Singleton and reused afterwards, so every caller shares the
        /// activity, task and consent fields.
        /// </summary>
        private static ConsentHelper _singleton;
        private IConsentInformation _consentInformation;
        private System.Threading.Tasks.TaskCompletionSource<bool> _tcs;
        private Activity _activity;

        public static ConsentHelper Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new ConsentHelper();
                }
                return _singleton;
            }
        }

        public System.Threading.Tasks.Task<bool> AskConsent(Activity activity, string testDeviceHashId = null, bool reset = false)
        {
            _activity = activity;

            // New complete task
            _tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();

            ConsentDebugSettings debugSettings = null;
            // Without a hash id, debugSettings stays null and is passed to the builder as is.
            if (!string.IsNullOrEmpty(testDeviceHashId))
            {
                // Treats the given test device as located in the EEA.
                debugSettings = new ConsentDebugSettings.Builder(activity)
                    .SetDebugGeography(ConsentDebugSettings.DebugGeography.DebugGeographyEea)
                    .AddTestDeviceHashedId(testDeviceHashId)
                    .Build();
            }
            ConsentRequestParameters consentRequestParameter = new ConsentRequestParameters.Builder()
                .SetConsentDebugSettings(debugSettings)
                .Build();

            // Check if user information is updated.
            _consentInformation = UserMessagingPlatform.GetConsentInformation(_activity);
            // For testing purposes, you can reset it with the following lines
            if (reset)
            {
                _consentInformation.Reset();
            }

            // The result arrives later through the callbacks below, not from this call.
            _consentInformation.RequestConsentInfoUpdate(
                _activity,
                consentRequestParameter,
                this,
                this);
            return _tcs.Task;
        }

        public void OnConsentInfoUpdateFailure(FormError formError)
        {
            // Consent gathering failed.
            _tcs.TrySetResult(_consentInformation.CanRequestAds());
        }

        // When the new user information arrives, check if they need to consent again.
        public void OnConsentInfoUpdateSuccess()
        {
            UserMessagingPlatform.LoadAndShowConsentFormIfRequired(
                _activity,
                this);
        }

        public void OnConsentFormDismissed(FormError formError)
        {
            // Consent gathering completed.
            // 終了
            _tcs.TrySetResult(_consentInformation.CanRequestAds());
        }
    }
}
