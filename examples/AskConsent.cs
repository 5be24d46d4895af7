#:project ../src/Plugin.UserMessagingPlatform
// The app's part: asks for consent, as the test device given if any.
using Android.App;
using UMP;

// First argument, if given, is the test device hashed id; else null.
bool canRequestAds = await ConsentHelper.Singleton.AskConsent(new Activity(), args.FirstOrDefault());
Console.WriteLine($"Can request ads: {canRequestAds}");
