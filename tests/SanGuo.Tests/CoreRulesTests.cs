/*
 * Covers two core mechanisms in isolation. The first queues two logging components in
 * FightSimulator and shows that each one is activated only after the previous one reports done.
 * The second starts LoginNet against a local listener, writes two framed message blocks in a
 * single write, and checks that MessageMgr receives them as two separate messages with their
 * contents intact.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Bralalor.Net;
using Bralalor.Net.Tcp;
using Xunit;

public class CoreRulesTests
{
    /// <summary>
    /// A component that records its name when it is activated. Finish reports completion by
    /// HashCode, which is what lets the simulator move on to the next component.
    /// </summary>
    sealed class Step : ComponentBase
    {
        readonly List<string> m_Log;
        readonly string m_Name;
        public Step(string name, List<string> log) : base(null) { m_Name = name; m_Log = log; }
        public override void ActiveComponent() { base.ActiveComponent(); m_Log.Add(m_Name); }
        public void Finish() { ComponentDone(HashCode); }
    }

    [Fact]
    public void FightSimulatorPlaysEachStepAfterThePreviousIsDone()
    {
        Harness.Fresh();
        List<string> log = new List<string>();
        FightSimulator sim = FightSimulator.GetInstance();
        // The simulator is a singleton, so components left by other tests are cleared first.
        sim.ClearAllComponents();
        Step first = new Step("first", log), second = new Step("second", log);
        sim.mArrayComponents.Add(first);
        sim.mArrayComponents.Add(second);
        sim.StartFight();
        Assert.Equal(new[] { "first" }, log);
        first.Finish();
        Assert.Equal(new[] { "first", "second" }, log);
        second.Finish();
        // Once the last component is done, the queue is left empty.
        Assert.Empty(sim.mArrayComponents);
    }

    [Fact]
    public void LoginNetSplitsTwoMessagesArrivingInOneRead()
    {
        // Port 0 lets the operating system pick a free port, which is read back from LocalEndpoint
        // for the client.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // A fresh MessageMgr keeps messages from other tests out of the receive count.
        MessageMgr.sMessageMgr = new MessageMgr();
        LoginNet net = new LoginNet { Host = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port };
        net.Start();
        using (TcpClient server = listener.AcceptTcpClient())
        {
            byte[] a = new MessageBlock(MessageBlockType.AppData, new DataBlock(new byte[] { 1, 2, 3 })).ToArray();
            byte[] b = new MessageBlock(MessageBlockType.AppData, new DataBlock(new byte[] { 4, 5 })).ToArray();
            byte[] both = new byte[a.Length + b.Length];
            a.CopyTo(both, 0);
            b.CopyTo(both, a.Length);
            server.GetStream().Write(both, 0, both.Length);
            // Waits up to 2 seconds (200 waits of 10 ms) until both messages are queued; the two
            // pops then fail if the bytes were merged or split wrongly.
            for (int i = 0; i < 200 && MessageMgr.getInstance().GetReceiveMessageCount() < 2; i++) Thread.Sleep(10);
            Assert.Equal(new byte[] { 1, 2, 3 }, MessageMgr.getInstance().PopReceiveMessage().GetContent());
            Assert.Equal(new byte[] { 4, 5 }, MessageMgr.getInstance().PopReceiveMessage().GetContent());
        }
        net.Stop();
        listener.Stop();
    }
}
