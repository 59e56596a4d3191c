// Stand-in for the game server: a TCP server on 127.0.0.1 that speaks the client's framing
// (4-byte big-endian length, then a sproto message with the ".package" header) and answers each
// protocol from its in-memory state (World), seeded from seed.json. Handlers are the methods of
// Handlers named like the protocol; each answer is computed from the request and the state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        readonly TcpListener listener;
        readonly SpRpc rpc;
        public readonly World world;
        readonly Handlers handlers;
        /// <summary>Seconds each reply is held back, to play a slow server.</summary>
        public volatile float delay;

        public Server(int port, string seedFile)
        {
            rpc = new SpRpc(SpTypeManager.Import(".package {\n type 0 : integer\n session 1 : integer\n ud 2 : string\n}"), "package");
            world = World.Load(seedFile);
            handlers = new Handlers(world);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            Thread accept = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    Thread t = new Thread(() => Serve(client));
                    t.IsBackground = true;
                    t.Start();
                }
            });
            accept.IsBackground = true;
            accept.Start();
        }

        void Serve(TcpClient client)
        {
            try
            {
                NetworkStream s = client.GetStream();
                byte[] head = new byte[4];
                while (true)
                {
                    s.ReadExactly(head, 0, 4);
                    byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                    s.ReadExactly(body, 0, body.Length);
                    SpRpcResult request = rpc.Dispatch(new SpStream(body));
                    SpObject response = Handle(request.Protocol.Name, request.Arg);
                    if (delay > 0) Thread.Sleep(TimeSpan.FromSeconds(delay));
                    byte[] data = rpc.Response(request.Protocol.Name, response, request.Session).Buffer;
                    byte[] frame = new byte[data.Length + 4];
                    frame[0] = (byte)(data.Length >> 24); frame[1] = (byte)(data.Length >> 16);
                    frame[2] = (byte)(data.Length >> 8); frame[3] = (byte)data.Length;
                    Array.Copy(data, 0, frame, 4, data.Length);
                    lock (client) s.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception) { client.Close(); }
        }

        public SpObject Handle(string proto, SpObject request)
        {
            MethodInfo m = typeof(Handlers).GetMethod(proto);
            if (m == null)
            {
                Console.Error.WriteLine("[server] no handler for " + proto);
                return new SpObject();
            }
            lock (world)
            {
                try { return (SpObject)m.Invoke(handlers, new object[] { request ?? new SpObject() }); }
                catch (TargetInvocationException e)
                {
                    Console.Error.WriteLine("[server] " + proto + ": " + e.InnerException);
                    return new SpObject();
                }
            }
        }
    }
}
