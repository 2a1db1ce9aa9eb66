/*
 * Opens one TCP connection, optionally wrapped in SSL, and reports the outcome through the Action
 * given to StartConnect. StartConnect closes any existing client, resolves the host and begins an
 * asynchronous connect. ConnectCallback then either starts the SSL handshake, whose
 * AuthenticateCallback reports Connect_Sucess or Connect_Fail, or reports success directly for
 * plain TCP. The owner reads is_connecting to run its timeout and calls SetTimeOut, after which
 * late callbacks are ignored.
 */
using System;  
using System.IO;  
using System.Net;  
using System.Net.Security;  
using System.Net.Sockets;  
using System.Collections;  
using System.Net.Security;  
using System.Security.Authentication;  
using System.Security.Cryptography.X509Certificates;


using UnityEngine;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using com.brabenor.tool;
   
namespace com.brabenor.socket
{
	public class SslTcpClient
	{
		static Hashtable certificateErrors = new Hashtable();
		TcpClient tcp;
		Stream sslStream;
		string serverName;
		string machineName;
		int port;
		bool use_ssl;

		Action<SocketEvent> on_connect; 
		public bool is_connecting;
		public bool is_timeout;
		/// <summary>
		/// Accepts a certificate only when platform validation reports no errors; anything else
		/// rejects it and fails the handshake.
		/// </summary>
		public static bool ValidateServerCertificate(object sender,X509Certificate certificate,X509Chain chain,SslPolicyErrors sslPolicyErrors)
		{
			if (sslPolicyErrors == SslPolicyErrors.None)
			{
				TestTool.Log(SocketThread.tag_socket, "ValidateServerCertificate Sucess:");
				return true;//Good certificate.   
			}
			TestTool.Log(SocketThread.tag_socket, "ValidateServerCertificate False:");
			return false;
		}
		public SslTcpClient(string machineName, int port, string serverName, bool use_ssl)
		{
			this.machineName = machineName;
			this.port = port;
			this.serverName = serverName;
			this.use_ssl = use_ssl;

		}

		public void StartConnect(Action<SocketEvent> on_connect)
		{
			TestTool.Log(SocketThread.tag_socket, "StartConnect:");
			this.on_connect = on_connect;
			// A call made while already connected or mid-attempt only replaces the callback.
			if (!IsConnected() && !is_connecting)
			{
				try
				{
					is_timeout = false;
					TestTool.Log(SocketThread.tag_socket, "New TcpClient:");

					//turns out always reconect it ...
					   Disconnect();


					//重新建立连接
					 is_connecting = true;
					// Only the first resolved address decides the socket family, though all
					// addresses are passed to BeginConnect. An exception here, such as a failed
					// lookup, is caught with is_connecting still true, so the owner's timeout ends
					// the attempt.
					IPAddress[] address = Dns.GetHostAddresses(machineName);
					if (address[0].AddressFamily == AddressFamily.InterNetwork)
					{
						tcp = new TcpClient(AddressFamily.InterNetwork);
					}
					else if (address[0].AddressFamily == AddressFamily.InterNetworkV6)
					{
						tcp = new TcpClient(AddressFamily.InterNetworkV6);
					}
					else
					{
						tcp = new TcpClient();
					}
					// Same size as SocketThread.Max_Size.
					tcp.SendBufferSize = 1024 * 32;
					tcp.ReceiveBufferSize = 1024 * 32;
					tcp.NoDelay = SocketThread.Tcp_Nodelay;
					tcp.BeginConnect(address, port, new AsyncCallback(ConnectCallback), tcp);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Starts the handshake asynchronously, expecting serverName, or machineName when
		/// serverName is empty, as the certificate host. The result arrives in
		/// AuthenticateCallback.
		/// </summary>
		public void AuthenticateSSL(SslStream sslStream)
		{
			try
			{
				TestTool.Log(SocketThread.tag_socket, "Authenticate Start: ");
				sslStream.BeginAuthenticateAsClient(string.IsNullOrEmpty(serverName) ? machineName : serverName, new AsyncCallback(AuthenticateCallback), sslStream);
				TestTool.Log(SocketThread.tag_socket, "Authenticate Over: ");
			}
			catch (AuthenticationException e)
			{
				TestTool.Log(SocketThread.tag_socket, "Exception: " + e.Message);
			}


		}

		/// <summary>
		/// Same steps as AuthenticateSSL.
		/// </summary>
		public void Authenticate(SslStream sslStream)
		{
			try
			{
				TestTool.Log(SocketThread.tag_socket, "Authenticate Start: ");
				sslStream.BeginAuthenticateAsClient(string.IsNullOrEmpty(serverName) ? machineName : serverName, new AsyncCallback(AuthenticateCallback), sslStream);
				TestTool.Log(SocketThread.tag_socket, "Authenticate Over: ");
			}
			catch (AuthenticationException e)
			{
				TestTool.Log(SocketThread.tag_socket, "Exception: " + e.Message);
			}


		}

		private void AuthenticateCallback(IAsyncResult ar)
		{
			// A result arriving after a timeout is dropped, so the owner sees only
			// Connect_Timeout.
			if (is_timeout)
			{
				return;
			}
			SslStream stream = (SslStream)ar.AsyncState;
			if (stream.IsAuthenticated)
			{
				TestTool.Log(SocketThread.tag_socket, "AuthenticateCallbackSucess :");
					
				on_connect(SocketEvent.Connect_Sucess);
				
			}
			else
			{

				TestTool.Log(SocketThread.tag_socket, "AuthenticateCallbackError :");
				on_connect(SocketEvent.Connect_Fail);
			}

		}
		private void ConnectCallback(IAsyncResult ar)
		{
			//如果跟新连接了，旧的tcp不做任何处理
			TcpClient client = (TcpClient)ar.AsyncState;
			// Each attempt passes its own TcpClient as state. A callback from a client replaced by
			// a later StartConnect, or closed by Disconnect (which nulls tcp), is ignored.
			if (client != tcp)
			{
				TestTool.Log(SocketThread.tag_socket, "ConnectCallback Old Tcp");
				return;
			}
			if (is_timeout)
			{
				TestTool.Log(SocketThread.tag_socket, "ConnectCallback Timeout Tcp");
				return;
			}
			is_connecting = false;
			TestTool.Log(SocketThread.tag_socket, "Client connected.");
			try
			{

			    
				// Connected is checked before EndConnect, so a refused connection reports
				// Connect_Fail here.
				if (client.Connected)
				{
					if (use_ssl)
					{
						//使用SSL
							sslStream = new SslStream(client.GetStream(),
								false,
								new RemoteCertificateValidationCallback(ValidateServerCertificate),
								null
								);


						AuthenticateSSL(sslStream as SslStream);
					}
					else
					{
						sslStream = client.GetStream();
						on_connect(SocketEvent.Connect_Sucess);
			
					}
					client.EndConnect(ar);
					
				}
				else
				{
					TestTool.Log(SocketThread.tag_socket, "Connect Fail:");
					on_connect(SocketEvent.Connect_Fail);
				}
			}
			catch(SocketException e)
			{
				TestTool.Log(SocketThread.tag_socket,"Socker Error:"+e.Message);
			}
			
		}
		public Stream GetSteam()
		{
			return sslStream;
		}
		/// <summary>
		/// Does nothing once tcp is null. Nulling the stream makes GetSteam return null until the
		/// next connect.
		/// </summary>
		public void Disconnect()
		{
			if (tcp != null)
			{
				tcp.Close();
				tcp = null;
				sslStream = null;
				is_connecting = false;
				TestTool.Log(SocketThread.tag_socket, "Client closed.");
			}
		}



		/// <summary>
		/// Relies on TcpClient.Connected, which reflects the state as of the last socket operation.
		/// </summary>
		public bool IsConnected()
		{
			if (tcp == null || !tcp.Connected)
			{
				return false;
			}
			return true;
		}

		private static void DisplayUsage()
		{
			Environment.Exit(1);
		}

		/// <summary>
		/// is_timeout is set before Disconnect, so any connect or authenticate callback arriving
		/// afterwards is ignored.
		/// </summary>
		internal void SetTimeOut()
		{
			is_connecting = false;
			is_timeout = true;
			Disconnect();
		}
	}
}
