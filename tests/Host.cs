using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for tests: scene 0 registered as the start does, frames stepped by hand.
static class Host
{
    // Before any test touches the engine.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Setup()
    {
        Engine.persistentDataPath = Directory.CreateTempSubdirectory("game-tests").FullName;
        Engine.scenes.Add(SceneZero.Build);
        // No log server: a LogServer left running here would take the crash files.
        NetWorkManager.baseUrl = "http://localhost:9";
    }

    // A new scene 0, past its first frame.
    public static void StartScene()
    {
        Engine.Reset();
        SceneManager.LoadScene(0, LoadSceneMode.Single);
        Run(0.2f);
    }

    public static void Run(float seconds, float step = 0.1f)
    {
        for (int i = 0; i < Math.Round(seconds / step); i++)
        {
            Engine.Frame(step);
        }
    }

    // Frames in real time until done or tries run out (10 ms each), for web requests.
    public static bool RunUntil(Func<bool> done, int tries = 500)
    {
        for (int i = 0; i < tries && !done(); i++)
        {
            Engine.Frame(0.01f);
            Thread.Sleep(10);
        }
        return done();
    }
}

// A web server of the test's own on a free localhost port, answering each request with one status.
sealed class Listener : IDisposable
{
    readonly HttpListener listener = new();
    readonly List<(string path, string body)> requests = new();
    public readonly string Url;

    public Listener(int status)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (requests)
                {
                    requests.Add((context.Request.Url.AbsolutePath, body));
                }
                context.Response.StatusCode = status;
                context.Response.Close();
            }
        });
    }

    public bool Received(string path, string content)
    {
        lock (requests)
        {
            return requests.Exists(r => r.path == path && r.body.Contains(content));
        }
    }

    public void Dispose() => listener.Close();
}
