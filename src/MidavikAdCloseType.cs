/// <summary>
/// Four outcomes of closing an ad: a plain close, or one that goes on to premium, push
/// notifications or rating the app.
/// </summary>
public enum MidavikAdCloseType { Close, OpenPremium, OpenPushNotifications, RateApp }
