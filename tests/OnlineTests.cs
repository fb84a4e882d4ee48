using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

public class OnlineTests
{
    static bool Wait(AbstractService service)
    {
        for (int i = 0; i < 200; i++)
        {
            if (service.Update()) return true;
            Thread.Sleep(50);
        }
        return false;
    }

    [Fact]
    public void ACallPostsItsRequestToTheServerPageAndKeepsTheAnswer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (var server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            string page = null, body = null;
            server.BeginGetContext(result =>
            {
                HttpListenerContext context = server.EndGetContext(result);
                page = context.Request.Url.AbsolutePath;
                body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes("{\"ok\":true}");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }, null);
            AbstractService.switchUrlTo("http://127.0.0.1:" + port);
            bool done = false, failed = false;
            var service = new FeedbackService(() => done = true, () => failed = true,
                new FeedbackRequest("the door is stuck", FeedbackType.user_feedback, null, "me"));
            service.Start();
            Assert.True(Wait(service));
            Assert.True(done);
            Assert.False(failed);
            Assert.Equal("{\"ok\":true}", service.response);
            Assert.Equal(service.GetServerPage(), page);
            Assert.Contains("the door is stuck", body);
        }
    }

    [Fact]
    public void WithNoServerACallEndsInItsErrorPath()
    {
        AbstractService.switchUrlTo("http://127.0.0.1:9");
        bool done = false, failed = false;
        var service = new FeedbackService(() => done = true, () => failed = true,
            new FeedbackRequest("hello", FeedbackType.user_feedback, null, "me"));
        service.Start();
        Assert.True(Wait(service));
        Assert.True(failed);
        Assert.False(done);
        Assert.NotNull(service.serverError.errorMessage);
    }
}
