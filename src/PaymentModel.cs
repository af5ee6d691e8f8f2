/// <summary>
/// Payment models; PukkAnalytics sends the current one by name with each level start.
/// </summary>
public enum PaymentModel { Free, Ads, Premium }
