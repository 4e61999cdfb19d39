// Stand-in for the device's review prompt (the native store-review request); it only prints.
public static class NativeReviewRequest
{
    public static void RequestReview() => System.Console.WriteLine("Device review prompt requested");
}
