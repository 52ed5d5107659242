using System.Threading;

public static class TaskUtil
{
    /// <summary>
    /// Cancels and disposes the given source and puts a new one in its place.
    /// </summary>
    public static void RefreshToken(ref CancellationTokenSource _tokenSource)
    {
        _tokenSource.Cancel();
        _tokenSource.Dispose();
        _tokenSource = new CancellationTokenSource();
    }
}
