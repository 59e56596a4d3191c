/*
 * Connect builds the sproto rpc once and closes any old socket. It resolves the address through
 * PlatformTools as "host&&family" and connects within three seconds. It then starts a background
 * reader bound to that client. Send frames and writes on the caller's thread. The reader parses
 * frames and queues the results under a lock, and Dispatch drains that queue on the main thread. A
 * failed write disconnects; a failed read clears connected only for the current client.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The connection to the game server: sproto messages with the package header of S2C, each
/// framed by a 4-byte big-endian length. Replies are read on a thread and handed to
/// Message.Dispatch on the main thread.
/// </summary>
public static class SocketManager
{
    private static SpRpc rpc;
    private static TcpClient client;
    private static NetworkStream stream;
    private static Queue<SpRpcResult> received = new Queue<SpRpcResult>();
    /// <summary>
    /// Written by the reader thread and read on the main thread, hence volatile.
    /// </summary>
    private static volatile bool _connected;

    public static bool connected
    {
        get { return _connected; }
    }

    /// <summary>
    /// Connects at once to Config.serverIP:Config.serverPort; connected tells whether it worked.
    /// </summary>
    public static void Connect()
    {
        if (rpc == null)
            rpc = new SpRpc(SpTypeManager.Import(S2C.s2c), "package");
        // Closing the old client makes its reader fail; since that reader's tcp is no longer
        // client, it does not clear the flag for the new connection.
        Disconnect();
        string[] address = PlatformTools.GetIPv6(Config.serverIP, Config.serverPort.ToString()).Split(new string[] { "&&" }, StringSplitOptions.None);
        // A family tag of "ipv6" picks IPv6; any other tag picks IPv4.
        TcpClient tcp = new TcpClient(address[1] == "ipv6" ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork);
        try
        {
            // A timeout turns into a SocketException, and a refused connection throws from Wait.
            // Both are caught, and the socket is closed with connected left false.
            if (!tcp.ConnectAsync(address[0], Config.serverPort).Wait(3000))
                throw new SocketException();
        }
        catch (Exception e)
        {
            Debug.Log("SocketManager: can't connect: " + e.Message);
            tcp.Close();
            return;
        }
        client = tcp;
        stream = tcp.GetStream();
        _connected = true;
        Thread reader = new Thread(() => Read(tcp));
        reader.IsBackground = true;
        reader.Start();
    }

    public static void Send(string proto, SpObject request, int session)
    {
        // rpc exists only after Connect has run once; before that this line throws outside the
        // try.
        byte[] data = rpc.Request(proto, request, session).Buffer;
        byte[] frame = new byte[data.Length + 4];
        // Big-endian length prefix: a 300-byte body gives 00 00 01 2C, followed by the body.
        frame[0] = (byte)(data.Length >> 24);
        frame[1] = (byte)(data.Length >> 16);
        frame[2] = (byte)(data.Length >> 8);
        frame[3] = (byte)data.Length;
        Array.Copy(data, 0, frame, 4, data.Length);
        try
        {
            stream.Write(frame, 0, frame.Length);
        }
        catch (Exception)
        {
            // Any write failure, including a null stream after a disconnect, drops the connection.
            Disconnect();
        }
    }

    private static void Read(TcpClient tcp)
    {
        try
        {
            NetworkStream s = tcp.GetStream();
            byte[] head = new byte[4];
            while (true)
            {
                s.ReadExactly(head, 0, 4);
                // The four bytes are rebuilt into the body length, the reverse of Send.
                byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                s.ReadExactly(body, 0, body.Length);
                SpRpcResult result = rpc.Dispatch(new SpStream(body));
                // The queue is shared with the main thread, so every access takes the same lock.
                lock (received)
                    received.Enqueue(result);
            }
        }
        catch (Exception)
        {
            // Only the reader of the current client clears the flag; stale readers of replaced
            // sockets leave it alone.
            if (tcp == client)
                _connected = false;
        }
    }

    /// <summary>
    /// Called every frame: hands what has arrived to Message.Dispatch.
    /// </summary>
    public static void Dispatch()
    {
        // Drains every queued result in one call; an empty queue returns at once.
        while (true)
        {
            SpRpcResult result;
            lock (received)
            {
                if (received.Count == 0)
                    return;
                result = received.Dequeue();
            }
            // Handlers run outside the lock, so the reader is never blocked while they work.
            Message.Dispatch(result);
        }
    }

    public static void Disconnect()
    {
        // The flag is cleared first, so connected reads false even before the socket is closed.
        _connected = false;
        if (client != null)
            client.Close();
        client = null;
        stream = null;
    }
}
