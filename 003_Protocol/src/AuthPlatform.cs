/*
 * Fills four labels with Startup's static server, country, auth platform and purchase settings
 * once, at Start.
 */
using UnityEngine;

public class AuthPlatform : GUIControllerBase
{
    public SpriteText serverText;
    public SpriteText countryText;
    public SpriteText platformText;
    public SpriteText purchaseText;

	public void Start()
    {
        SetText();
    }

    /// <summary>
    /// Rereads the static fields on each call, so calling it again shows the current values.
    /// </summary>
    public void SetText()
    {
        serverText.Text = "Srv : " + Startup.msTargetServer.ToString();
        countryText.Text = "Cnt : " + Startup.msCountryType.ToString();
        platformText.Text = "Plt : " + Startup.msTargetAuthPlatform.ToString();
        purchaseText.Text = "Pur : " + Startup.msPurchaseType.ToString();
    }
}
