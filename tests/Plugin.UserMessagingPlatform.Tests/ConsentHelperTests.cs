/*
 * Checks when ConsentHelper shows the consent form by sending console output to a buffer and
 * reading back what the stub printed, next to the returned answer. Both tests use the same
 * singleton and the stub's one static consent state, so consent from an earlier call carries over
 * until a reset clears it.
 */
using Android.App;
using UMP;
using Xunit;

public class ConsentHelperTests
{
    // The answer, and what the console showed.
    private static async Task<(bool, string)> Ask(string testDeviceHashId, bool reset = false)
    {
        var screen = new StringWriter();
        // Output stays redirected after the call, so each Ask installs a fresh writer and reads
        // back only its own text.
        Console.SetOut(screen);
        bool canRequestAds = await ConsentHelper.Singleton.AskConsent(new Activity(), testDeviceHashId, reset);
        return (canRequestAds, screen.ToString().Trim());
    }

    [Fact]
    public async Task AsksConsentOnlyOfEeaTestDevice()
    {
        Assert.Equal((true, ""), await Ask(""));
        Assert.Equal((true, "Consent form shown"), await Ask("TEST-DEVICE", reset: true));
    }

    [Fact]
    public async Task ShowsFormAgainOnlyAfterReset()
    {
        await Ask("TEST-DEVICE");
        Assert.Equal((true, ""), await Ask("TEST-DEVICE"));
        Assert.Equal((true, "Consent form shown"), await Ask("TEST-DEVICE", reset: true));
    }
}
