// Stand-in for Xamarin.Android and the Xamarin.Google.UserMessagingPlatform package, Google's ad-consent service:
// one consent state in memory; the form is a console line.
namespace Android.App
{
    public class Activity { }
}

namespace Java.Lang
{
    public class Object { }
}

namespace Xamarin.Google.UserMesssagingPlatform
{
    using Android.App;

    public interface IConsentInformationOnConsentInfoUpdateSuccessListener { void OnConsentInfoUpdateSuccess(); }

    public interface IConsentInformationOnConsentInfoUpdateFailureListener { void OnConsentInfoUpdateFailure(FormError formError); }

    public interface IConsentFormOnConsentFormDismissedListener { void OnConsentFormDismissed(FormError formError); }

    public class FormError { }

    public class ConsentDebugSettings
    {
        public enum DebugGeography { DebugGeographyEea = 1 }

        internal DebugGeography Geography;

        public class Builder
        {
            private readonly ConsentDebugSettings _settings = new ConsentDebugSettings();

            public Builder(Activity activity) { }
            public Builder SetDebugGeography(DebugGeography geography) { _settings.Geography = geography; return this; }
            /// <summary>
            /// The hashed id is dropped in this stub, unlike the real builder, which registers it
            /// as a test device.
            /// </summary>
            public Builder AddTestDeviceHashedId(string hashedId) => this;
            public ConsentDebugSettings Build() => _settings;
        }
    }

    public class ConsentRequestParameters
    {
        internal ConsentDebugSettings DebugSettings;

        public class Builder
        {
            private readonly ConsentRequestParameters _parameters = new ConsentRequestParameters();

            public Builder SetConsentDebugSettings(ConsentDebugSettings debugSettings) { _parameters.DebugSettings = debugSettings; return this; }
            public ConsentRequestParameters Build() => _parameters;
        }
    }

    // The consent state itself: the code needs only this name.
    public class IConsentInformation
    {
        internal bool Required;
        internal bool Obtained;

        public bool CanRequestAds() => Obtained || !Required;
        /// <summary>
        /// Only Obtained is cleared here and Required keeps its value, whereas the real Reset
        /// returns all consent information to its initial state.
        /// </summary>
        public void Reset() => Obtained = false;

        public void RequestConsentInfoUpdate(Activity activity, ConsentRequestParameters parameters,
            IConsentInformationOnConsentInfoUpdateSuccessListener onSuccess, IConsentInformationOnConsentInfoUpdateFailureListener onFailure)
        {
            Required = parameters.DebugSettings?.Geography == ConsentDebugSettings.DebugGeography.DebugGeographyEea && !Obtained;
            // This stub calls the success listener at once and never the failure listener, unlike
            // the real call, which completes asynchronously.
            onSuccess.OnConsentInfoUpdateSuccess();
        }
    }

    public static class UserMessagingPlatform
    {
        private static readonly IConsentInformation _consentInformation = new IConsentInformation();

        public static IConsentInformation GetConsentInformation(Activity activity) => _consentInformation;

        public static void LoadAndShowConsentFormIfRequired(Activity activity, IConsentFormOnConsentFormDismissedListener listener)
        {
            if (_consentInformation.Required)
            {
                System.Console.WriteLine("Consent form shown");
                // Whatever the user chose, consent is obtained.
                _consentInformation.Obtained = true;
            }
            listener.OnConsentFormDismissed(null);
        }
    }
}
