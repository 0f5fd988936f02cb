/*
 * Runs a TCP server that accepts connections on one endpoint and gives each client its own
 * listener thread. That thread reads one request as ASCII text, asks a callback for an answer,
 * writes the answer back and flags itself for deletion. BraviVio owns the TcpListener, an accept
 * thread and a low-priority purging thread that stops and removes flagged listeners every ten
 * seconds; both threads share the listener list under one lock object. StartServer must follow
 * construction, and after StopServer clears the listener a new instance is needed.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CalnoZo;

public class BraviVio
{
    /// <summary>
    /// Created in the constructor and cleared by StopServer; while it is null, StartServer and
    /// StopServer both return at once.
    /// </summary>
    private TcpListener? _server = null;
    /// <summary>
    /// Holds JalrotorTcpSocketListener items. It is created in StartServer, set to null on stop,
    /// and touched under _socketListenersLock by the accept and purging threads.
    /// </summary>
    private ArrayList? _socketListenersList = null;
    private Thread? _serverThread = null;
    /// <summary>
    /// Ends the accept loop; set by StopServer or by the accept thread itself when accepting fails.
    /// </summary>
    private bool _stopServer = false;
    private Thread? _purgingThread = null;
    private bool _stopPurging = false;
    private Func<string, string>? _getAnswerFunction = null;
    private Action<string>? _stringReceivedFunction = null;
    private Action? _sendFinishedFunction = null;
    private object _socketListenersLock = new object();

    public BraviVio(IPAddress serverIp, int port)
    {
        Init(new IPEndPoint(serverIp, port));
    }

    ~BraviVio()
    {
        StopServer();
    }

    /// <summary>
    /// The accept thread wraps this field in a lambda that reads it on each request, so replacing
    /// it later also affects connections already open.
    /// </summary>
    public void SetGetAnswerFunction(Func<string, string> callback)
    {
        _getAnswerFunction = callback;
    }

    public void SetStringReceivedFunction(Action<string> callback)
    {
        _stringReceivedFunction = callback;
    }

    /// <summary>
    /// Unlike the other two callbacks, this delegate is handed over by value when a connection is
    /// accepted, so a replacement reaches only later connections.
    /// </summary>
    public void SetSendFinishedFunction(Action callback)
    {
        _sendFinishedFunction = callback;
    }

    public void StartServer()
    {
        if (_server == null)
        {
            return;
        }

        // The list must exist before the threads start, since both dereference it without a null
        // check.
        lock (_socketListenersLock)
        {
            _socketListenersList = new ArrayList();
        }
        
        _server.Start();

        _serverThread = new Thread(ServerThreadStart);
        _serverThread.Start();

        _purgingThread = new Thread(PurgingThreadStart);
        _purgingThread.Priority = ThreadPriority.Lowest;
        _purgingThread.Start();
    }
    
    public void StopServer()
    {
        if (_server == null)
        {
            return;
        }
        
        // The flag is set before Stop because Stop makes the blocking AcceptTcpClient throw a
        // SocketException, which ServerThreadStart treats as the end of its loop.
        _stopServer = true;
        _server.Stop();

        if (_serverThread != null)
        {
            // Waits up to two seconds. On runtimes where Thread.Abort throws
            // PlatformNotSupportedException, the exception is only logged.
            _serverThread.Join(2000);
            
            if (_serverThread.IsAlive)
            {
                try
                {
                    _serverThread.Abort();
                }
                catch (PlatformNotSupportedException e)
                {
                    Console.WriteLine(e);
                }
            }
            _serverThread = null;
        }

        // The purging loop checks this flag only after each ten-second sleep.
        _stopPurging = true;
        
        if (_purgingThread != null)
        {
            _purgingThread.Join(2000);
            
            if (_purgingThread.IsAlive)
            {
                try
                {
                    _purgingThread.Abort();
                }
                catch (PlatformNotSupportedException e)
                {
                    Console.WriteLine(e);
                }
            }
            _purgingThread = null;
        }

        _server = null;

        StopAllSocketListeners();
    }

    private void Init(IPEndPoint endpoint)
    {
        _server = new TcpListener(endpoint);
    }

    private void StopAllSocketListeners()
    {
        if (_socketListenersList == null)
        {
            return;
        }

        // Each StopSocketListener call may wait up to one second for its client thread, so the
        // total stop time grows with the number of open connections.
        foreach (JalrotorTcpSocketListener listener in _socketListenersList)
        {
            listener.StopSocketListener();
        }

        lock (_socketListenersLock)
        {
            _socketListenersList.Clear();
            _socketListenersList = null;
        }
    }
    
    private void ServerThreadStart()
    {
        while (!_stopServer)
        {
            try
            {
                Console.WriteLine("Waiting for new connection");
                TcpClient client = _server.AcceptTcpClient();
                // The lambdas read the callback fields when invoked rather than capturing their
                // current values.
                JalrotorTcpSocketListener handler = new JalrotorTcpSocketListener(client,
                    (request) => { return _getAnswerFunction?.Invoke(request); }
                    , (received) =>
                    {
                        _stringReceivedFunction?.Invoke(received);
                    },
                    _sendFinishedFunction);
                    
                // The handler is listed before it starts, so the purging thread can find it once
                // its thread flags it.
                lock (_socketListenersLock)
                {
                    _socketListenersList.Add(handler);
                }

                handler.StartSocketListener();
            }
            catch (Exception e) when (e is SocketException or ThreadAbortException)
            {
                // Thrown by AcceptTcpClient when the server is stopped
                Console.WriteLine(e);
                // Any accept failure ends this thread for good; no new connections are accepted
                // afterwards.
                _stopServer = true;
                break;
            }
        }
    }

    private void PurgingThreadStart()
    {
        while (!_stopPurging)
        {
            {
                ArrayList removeList = new ArrayList();

                lock (_socketListenersLock)
                {
                    // For a listener whose thread has finished, StopSocketListener is what finally
                    // closes its TcpClient.
                    foreach (JalrotorTcpSocketListener listener in _socketListenersList)
                    {
                        if (listener.IsMarkedForDeletion())
                        {
                            removeList.Add(listener);
                            listener.StopSocketListener();
                        }
                    }

                    // Removal happens in a second pass because changing an ArrayList during its
                    // foreach throws InvalidOperationException.
                    foreach (var listener in removeList)
                    {
                        _socketListenersList.Remove(listener);
                    }
                }

                removeList = null;
            }

            Thread.Sleep(10 * 1000);
        }
    }
}

/// <summary>
/// Serves a single client on its own thread: it reads one request, answers it, and exposes a
/// deletion flag that the owning server polls.
/// </summary>
public class JalrotorTcpSocketListener
{
    private const int ReceiveBufferSize = 1024;
    private const int SendBufferSize = 1024;
    private TcpClient? _client = null;
    private Thread? _clientListenerThread = null;
    private bool _stopClient = false;
    /// <summary>
    /// Set when the thread finishes, fails, or is stopped; read by the purging thread.
    /// </summary>
    private bool _markedForDeletion = false;
    private Func<string, string>? _getAnswer = null;
    private Action<string>? _stringReceived = null;
    private Action? _sendFinished = null;
    
    public JalrotorTcpSocketListener(TcpClient client, Func<string,string>? getAnswer = null, Action<string>? stringReceived = null, Action? sendFinished = null)
    {
        Console.WriteLine("Connection received from " + client.Client.LocalEndPoint);
        _client = client;
        _getAnswer = getAnswer;
        _stringReceived = stringReceived;
        _sendFinished = sendFinished;
    }
    
    ~JalrotorTcpSocketListener()
    {
        StopSocketListener();
    }
	
	public void StartSocketListener()
	{
	    if (_client != null)
	    {
	        _clientListenerThread = new Thread(SocketListenerThreadStart);
	        _clientListenerThread.Start();
	    }
	}
	
	/// <summary>
	/// Only the first call has an effect, because it nulls _client. Closing the client first makes
	/// a blocked Read throw IOException, which lets the thread end within the join.
	/// </summary>
	public void StopSocketListener()
	{
	    if (_client == null)
        {
            return;
        }
        
        _stopClient = true;
        _client.Close();
        
        _clientListenerThread.Join(1000);
        if (_clientListenerThread.IsAlive)
        {
            try
            {
                _clientListenerThread.Abort();
            }
            catch (PlatformNotSupportedException e)
            {
                Console.WriteLine(e);
            }
        }

        _clientListenerThread = null;
        _client = null;
        _markedForDeletion = true;
	}

	public bool IsMarkedForDeletion()
	{
	    return _markedForDeletion;
	}
	
    /// <summary>
    /// Reads until the request looks complete, then answers and flags the listener for deletion.
    /// The callback result is sent whole when shorter than 1024 bytes, and in 1024-byte pieces
    /// otherwise.
    /// </summary>
    private void SocketListenerThreadStart()
    {
        StringBuilder builder = new StringBuilder();
        byte[] buffer = new byte[ReceiveBufferSize];

        NetworkStream stream = _client.GetStream();
        try
        {
            bool allChunk = false;
            while (true)
            {
                // Loop to receive all the data sent by the client
                int count = stream.Read(buffer, 0, buffer.Length);
                // Read returns 0 when the peer closes the connection; count 0 is below the buffer
                // size, so the loop then ends.
                string received = System.Text.Encoding.ASCII.GetString(buffer, 0, count).TrimEnd('\0');

                builder.Append(received);

                _stringReceived?.Invoke(received);
                
                // Inside an xmlBackup element, short chunks do not end the request. A chunk
                // containing both the opening and closing tag leaves allChunk false.
                if (received.Contains("<xmlBackup"))
                {
                    allChunk = true;
                }

                if (received.Contains("</xmlBackup>"))
                {
                    allChunk = false;
                }
                
                // Outside xmlBackup, a 300-byte read ends the request, while a full 1024-byte read
                // means more may follow.
                if (!allChunk && count < ReceiveBufferSize)
                {
                    break;
                }
                
                buffer = new byte[ReceiveBufferSize];

                int i = 0;
                // Polls up to 100 times with 10 ms sleeps, so it waits about one second for
                // further data.
                while ((!stream.DataAvailable || stream.CanRead == false) && i < 100)
                {
                    i++;
                    Thread.Sleep(10);
                }
                
                if (!stream.DataAvailable)
                {
                    break;
                }
            }
        }
        catch (Exception e) when (e is SocketException or System.IO.IOException)
        {
            // On a read failure the listener is flagged without sending an answer.
            Console.WriteLine(e);
            _stopClient = true;
            _markedForDeletion = true;
            return;
        }

        string request = builder.ToString();

        // A null result, from the callback or from no callback being set, means nothing is written
        // back.
        string answer = _getAnswer?.Invoke(request);

        if (answer != null)
        {
            // ASCII encoding replaces characters outside 0–127 with '?'.
            byte[] answerBytes = System.Text.Encoding.ASCII.GetBytes(answer);

            int bytesSent = 0;
            int size = answerBytes.Length;

            if (size < SendBufferSize)
            {
                try
                {
                    stream.Write(answerBytes, 0, answerBytes.Length);
                }
                catch (System.IO.IOException e)
                {
                    Console.WriteLine(e);
                }
                _sendFinished?.Invoke();
            }
            else
            {
                // A 2500-byte answer is written as chunks of 1024, 1024 and 452 bytes; an answer
                // of exactly 1024 bytes is sent as one chunk.
                while (bytesSent < size)
                {
                    int chunkSize = SendBufferSize;
                    if (bytesSent + SendBufferSize > size)
                    {
                        chunkSize = size - bytesSent;
                    }

                    byte[] chunk = new byte[chunkSize];
                    Array.Copy(answerBytes, bytesSent, chunk, 0, chunkSize);

                    try
                    {
                        stream.Write(chunk, 0, chunk.Length);
                    }
                    catch (System.IO.IOException e)
                    {
                        Console.WriteLine(e);
                        _sendFinished?.Invoke();
                        break;
                    }

                    bytesSent += chunkSize;
                }

                _sendFinished?.Invoke();
            }
        }

        // The TcpClient stays open until the purging thread calls StopSocketListener.
        _markedForDeletion = true;
    }
}
