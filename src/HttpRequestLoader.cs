/*
 * Downloads a list of URLs one at a time. Request stores the callbacks and starts the first
 * download as a thread-pool task. On each frame, Update polls that task and then either reports
 * the failure, or calls onEachComplete and starts the next URL, or calls onComplete after the last
 * one. FileData or LocalFilePath holds the current result and is cleared when the next download
 * starts, so a callback must read it at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// HTTP 下载组件：在工作线程里逐个下载地址，所有回调都在主线程的 Update 里执行
/// </summary>
public class HttpRequestLoader : MonoBehaviour
{
    /// <summary>
    /// One client serves every download, with its own timeout disabled, because each download sets
    /// its own limit through a cancellation token.
    /// </summary>
    private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

    private List<string> urls;
    private int urlIndex;
    private Action onComplete;
    private Action onEachComplete;
    private Action onError;
    private int timeout;
    private bool saveToFile;
    private Task task;
    private long loadedBytes;
    private long totalBytes;

    public bool IsLoading { get; private set; }
    public string CurrentUrl { get; private set; }
    public HttpStatusCode statusCode { get; private set; }
    public byte[] FileData { get; private set; }
    public string LocalFilePath { get; private set; }

    //当前地址的下载进度 0..1
    public float Progress
    {
        // Example: 40960 of 163840 bytes read gives 0.25. With no Content-Length header,
        // totalBytes stays 0 and this reads 0 throughout.
        get { return totalBytes > 0 ? (float)Interlocked.Read(ref loadedBytes) / totalBytes : 0f; }
    }

    public void Request(string url, Action onComplete, Action onEachComplete, Action onError, int timeout, bool saveToFile)
    {
        Request(new List<string> { url }, onComplete, onEachComplete, onError, timeout, saveToFile);
    }

    public void Request(List<string> urls, Action onComplete, Action onEachComplete, Action onError, int timeout, bool saveToFile)
    {
        this.urls = urls;
        this.onComplete = onComplete;
        this.onEachComplete = onEachComplete;
        this.onError = onError;
        this.timeout = timeout;
        this.saveToFile = saveToFile;
        urlIndex = 0;
        IsLoading = true;
        LoadNext();
    }

    //停止下载，剩下的地址不再下载，也不再回调
    public void Stop()
    {
        IsLoading = false;
    }

    private void LoadNext()
    {
        // An empty URL list throws here, inside Request.
        CurrentUrl = urls[urlIndex];
        statusCode = 0;
        FileData = null;
        LocalFilePath = null;
        loadedBytes = 0;
        totalBytes = 0;
        if (saveToFile)
        {
            FileTools.CreateDirectory(GameConfig.CACHE_PATH);
            // The file is saved under the last path segment of the URL, so .../1.0.0_1.0.1.zip
            // becomes CACHE_PATH plus 1.0.0_1.0.1.zip, replacing any file of that name.
            LocalFilePath = GameConfig.CACHE_PATH + Path.GetFileName(new Uri(CurrentUrl).LocalPath);
        }
        string url = CurrentUrl, path = LocalFilePath;
        task = Task.Run(() => Download(url, path));
    }

    private async Task Download(string url, string path)
    {
        // timeout is in milliseconds and covers the whole request, body included. When it fires,
        // the task ends canceled with a null Exception, which Update reports as a timeout.
        using (var cancel = new CancellationTokenSource(timeout))
        using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
        {
            statusCode = response.StatusCode;
            if (statusCode != HttpStatusCode.OK)
                throw new HttpRequestException("HTTP " + (int)statusCode);
            totalBytes = response.Content.Headers.ContentLength ?? 0;
            using (var source = await response.Content.ReadAsStreamAsync(cancel.Token))
            using (Stream target = path != null ? File.Create(path) : new MemoryStream())
            {
                var buffer = new byte[81920];
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                {
                    await target.WriteAsync(buffer, 0, read, cancel.Token);
                    Interlocked.Add(ref loadedBytes, read);
                }
                if (path == null) FileData = ((MemoryStream)target).ToArray();
            }
        }
    }

    void Update()
    {
        // After Stop this returns on every frame until Request is called again, so the running
        // task's outcome is never reported.
        if (!IsLoading || !task.IsCompleted)
            return;
        if (task.Status != TaskStatus.RanToCompletion)
        {
            IsLoading = false;
            GLogger.LogError("下载失败[" + CurrentUrl + "]" + (task.Exception == null ? "超时" : task.Exception.InnerException.Message));
            if (onError != null) onError();
            return;
        }
        urlIndex++;
        if (onEachComplete != null) onEachComplete();
        // onEachComplete may call Stop, and this check then keeps the next URL from starting.
        if (!IsLoading)
            return;
        if (urlIndex < urls.Count)
        {
            LoadNext();
        }
        else
        {
            IsLoading = false;
            if (onComplete != null) onComplete();
        }
    }
}
