/*
 * Runs a TCP client that connects to SocketIP:SocketPort and hands each received chunk to the
 * target's ExecuteSocketCMD. One SocketAsyncEventArgs drives a connect → receive → send → receive
 * loop inside AsyncEventArgs_Completed. Set SocketIP and SocketPort before Start. With a null
 * target, Start and Stop do nothing. On any socket error the handler detaches and sends
 * "LostConnection<EOF>" to the target.
 */
using System;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Net;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Threading;
using eBook.Model;


namespace eBook.Utility
{
    public class SLSocket
    {
        string _IP;

        public string SocketIP
        {
            get { return _IP; }
            set { _IP = value; }
        }
        
        int _Port;
        public int SocketPort
        {
            get { return _Port; }
            set { _Port = value; }
        }
        
        CalvaVo target = null;

        public SLSocket(CalvaVo m)
        {
            target = m;
        }

        SocketAsyncEventArgs _AsyncEventArgs = new SocketAsyncEventArgs();
        /// <summary>
        /// Replaced with a fresh socket on every Start.
        /// </summary>
        Socket _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        /// <summary>
        /// Used only as the UserToken.
        /// </summary>
        Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        SocketAsyncEventArgs socketEventArg = new SocketAsyncEventArgs();

        public void Start()
        {

            // Runs before the null-target check.
            _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            if (target == null)
                return;

            _AsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(AsyncEventArgs_Completed);
            // IPAddress.Parse throws unless SocketIP is a numeric address literal.
            _AsyncEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(SocketIP), SocketPort);
            _AsyncEventArgs.UserToken = sock;

            log("Connecting...");
            _Socket.ConnectAsync(_AsyncEventArgs);
        }

        public void Stop()
        {
            if (target == null)
                return;

            // Shutdown and Close happen only while connected.
            if (_Socket.Connected)
            {
                _Socket.Shutdown(SocketShutdown.Both);
                _Socket.Close();
            }
        }

        /// <summary>
        /// Blocks the completion thread until the dispatcher has handled a received message.
        /// </summary>
        ManualResetEvent _Done = new ManualResetEvent(false);

        void log(string msg)
        {
            System.Diagnostics.Debug.WriteLine( msg);
        }

        void DataArise(string msg)
        {
            System.Diagnostics.Debug.WriteLine(msg);
            try
            {
                // Swallowing the exception lets _Done.Set still run, so the waiting thread is
                // released.
                target.ExecuteSocketCMD(msg);

            }
            catch (Exception exc)
            {
                Debug.WriteLine(exc.Message);
            }
                    
        }

        void AsyncEventArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            log("Connect Result");
            if (e.SocketError == SocketError.Success)
            {
                
                log(" >> Connect Successful!");

                switch (e.LastOperation)
                {
                    case SocketAsyncOperation.Connect:
                        // A fixed 1024-byte buffer means longer messages arrive over several
                        // receives, each handled separately.
                        _AsyncEventArgs.SetBuffer(new byte[1024], 0, 1024);
                        _Socket.ReceiveAsync(_AsyncEventArgs);
                        break;
                    case SocketAsyncOperation.Receive:
                        // The wait is needed because the buffer is decoded on the UI thread and
                        // then reused for the reply.
                        _Done.Reset();

                        target.Dispatcher.BeginInvoke(() =>
                        {
                            string request = System.Text.Encoding.UTF8.GetString(e.Buffer, 0, e.BytesTransferred);
                            DataArise(request);
                            _Done.Set();
                        });


                        _Done.WaitOne();

                        var content = string.Format("I got {0} byte(s).", e.BytesTransferred);
                        var buff = Encoding.Unicode.GetBytes(content);
                        _AsyncEventArgs.SetBuffer(buff, 0, buff.Length);
                        _Socket.SendAsync(_AsyncEventArgs);
                        break;
                    case SocketAsyncOperation.Send:
                        // After the acknowledgement is sent, receiving starts again with a fresh
                        // buffer.
                        _AsyncEventArgs.SetBuffer(new byte[1024], 0, 1024);
                        _Socket.ReceiveAsync(_AsyncEventArgs);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Removing the handler stops all further completions from being handled.
                _AsyncEventArgs.Completed -= new EventHandler<SocketAsyncEventArgs>(AsyncEventArgs_Completed);
                target.Dispatcher.BeginInvoke(() => { log(string.Format("[{0}]: {1}", e.SocketError, new SocketException((int)e.SocketError).Message)); });
                target.Dispatcher.BeginInvoke(() =>
                {
                    // Synthetic message telling the target the connection ended.
                    DataArise("LostConnection<EOF>");
                });
            }
        }

    }
}
