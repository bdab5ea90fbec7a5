/*
 * Handle of one DownloadHelper download: callers register for its progress (0..1), its total length
 * in bytes, its completion, which passes the saved file's path, and its failure, which passes the
 * error.
 */
using System;

public class WebloadHandler
{
    public string url;
    public string savePath;
    private Action<float> progressCb;
    private Action<int> totalLengthCb;
    private Action<string> completeCb;
    private Action<string> errorCb;

    public WebloadHandler(string _url, string _savePath)
    {
        url = _url;
        savePath = _savePath;
    }

    public void RegisteProgressBack(Action<float> cb)
    {
        progressCb += cb;
    }

    public void RegisteReceiveTotalLengthBack(Action<int> cb)
    {
        totalLengthCb += cb;
    }

    public void RegisteCompleteBack(Action<string> cb)
    {
        completeCb += cb;
    }

    public void RegisteErrorBack(Action<string> cb)
    {
        errorCb += cb;
    }

    public void OnProgress(float p)
    {
        progressCb?.Invoke(p);
    }

    public void OnTotalLength(int length)
    {
        totalLengthCb?.Invoke(length);
    }

    public void OnComplete()
    {
        completeCb?.Invoke(savePath);
    }

    public void OnError(string error)
    {
        errorCb?.Invoke(error);
    }
}
