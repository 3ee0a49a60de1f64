// Stand-in for the house-ads web server (mads.houseads.example), served on the loopback address:
// it answers the banner request, the banner image (a blank 300x250 PNG), the click link and the
// push-registration post, so houseadnew and NativeGCMListener run. The host maps the site's name
// to this server with WWW.MapHost(HostName, "127.0.0.1:" + Port). Each request is printed.
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;


public class HouseAdsServer
{
	public const string HostName = "mads.houseads.example";
	const string Site = "http://" + HostName;

	HttpListener listener;
	int port;

	public int Port { get { return port; } }

	// Starts on a free loopback port and serves on a background thread.
	public static HouseAdsServer Start()
	{
		for( int attempt = 0; ; attempt++ )
		{
			HouseAdsServer server = new HouseAdsServer();
			server.port = FreePort();
			server.listener = new HttpListener();
			server.listener.Prefixes.Add( "http://127.0.0.1:" + server.port + "/" );
			try
			{
				server.listener.Start();
			}
			catch( HttpListenerException )
			{
				server.listener.Close();
				if( attempt >= 9 )
					throw;
				continue;	// taken in the meantime: try another port
			}
			Thread thread = new Thread( server.Serve );
			thread.IsBackground = true;
			thread.Name = "HouseAdsServer";
			thread.Start();
			return server;
		}
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
		probe.Start();
		int free = ( (IPEndPoint)probe.LocalEndpoint ).Port;
		probe.Stop();
		return free;
	}

	void Serve()
	{
		HttpListener l = listener;
		while( true )
		{
			HttpListenerContext context;
			try
			{
				context = l.GetContext();
			}
			catch( Exception )
			{
				return;	// stopped
			}
			try
			{
				Answer( context );
			}
			catch( Exception e )
			{
				Console.Out.WriteLine( "HouseAds server: error: " + e.Message );
			}
		}
	}

	void Answer( HttpListenerContext context )
	{
		HttpListenerRequest request = context.Request;
		Console.Out.WriteLine( "HouseAds server: " + request.HttpMethod + " " + request.RawUrl );

		string path = request.Url.AbsolutePath;
		NameValueCollection query = request.QueryString;
		string bannerId = query["s"];

		if( path == "/md.request.php" && !string.IsNullOrEmpty( bannerId ) )
		{
			// houseadnew splits this on "-vg-": [1] is the click url, [2] the image url.
			string id = Uri.EscapeDataString( bannerId );
			Send( context, 200, "text/plain", Encoding.UTF8.GetBytes( "ad-" + id
				+ "-vg-" + Site + "/md.click.php?s=" + id
				+ "-vg-" + Site + "/md.image.php?s=" + id ) );
		}
		else if( path == "/md.image.php" && !string.IsNullOrEmpty( bannerId ) )
		{
			Send( context, 200, "image/png", BlankPng() );
		}
		else if( path == "/md.click.php" && !string.IsNullOrEmpty( bannerId ) && query["givelink"] == "1" )
		{
			Send( context, 200, "text/plain", Encoding.UTF8.GetBytes( Site + "/banner.php?s=" + Uri.EscapeDataString( bannerId ) ) );
		}
		else if( path == "/androidpush.php" && !string.IsNullOrEmpty( query["savedevicecode"] ) )
		{
			Console.Out.WriteLine( "HouseAds server: saved device code " + query["savedevicecode"]
				+ " for bundle " + query["bid"] + ", device " + query["deviceid"] );
			Send( context, 200, "text/plain", Encoding.UTF8.GetBytes( "OK" ) );
		}
		else
		{
			Send( context, 404, "text/plain", Encoding.UTF8.GetBytes( "Not Found" ) );
		}
	}

	static void Send( HttpListenerContext context, int status, string contentType, byte[] body )
	{
		HttpListenerResponse response = context.Response;
		response.StatusCode = status;
		response.ContentType = contentType;
		response.ContentLength64 = body.Length;
		response.OutputStream.Write( body, 0, body.Length );
		response.Close();
	}

	//
	// The banner image: a white 300x250 RGB PNG, written by hand
	//

	static byte[] _png;
	static readonly object _pngLock = new object();

	static byte[] BlankPng()
	{
		lock( _pngLock )
		{
			if( _png == null )
				_png = MakePng( 300, 250 );
			return _png;
		}
	}

	static byte[] MakePng( int width, int height )
	{
		// Rows of filter byte 0 then width RGB pixels, all white.
		int rowLength = 1 + width * 3;
		byte[] raw = new byte[rowLength * height];
		for( int y = 0; y < height; y++ )
			for( int i = 1; i < rowLength; i++ )
				raw[y * rowLength + i] = 255;

		MemoryStream compressed = new MemoryStream();
		using( ZLibStream z = new ZLibStream( compressed, CompressionLevel.Optimal, true ) )
			z.Write( raw, 0, raw.Length );

		byte[] ihdr = new byte[13];
		WriteBigEndian( ihdr, 0, (uint)width );
		WriteBigEndian( ihdr, 4, (uint)height );
		ihdr[8] = 8;	// bit depth
		ihdr[9] = 2;	// colour type: RGB
		ihdr[10] = 0;	// compression
		ihdr[11] = 0;	// filter
		ihdr[12] = 0;	// no interlace

		MemoryStream png = new MemoryStream();
		png.Write( new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8 );
		WriteChunk( png, "IHDR", ihdr );
		WriteChunk( png, "IDAT", compressed.ToArray() );
		WriteChunk( png, "IEND", new byte[0] );
		return png.ToArray();
	}

	static void WriteChunk( Stream s, string type, byte[] data )
	{
		byte[] head = new byte[8];
		WriteBigEndian( head, 0, (uint)data.Length );
		Encoding.ASCII.GetBytes( type, 0, 4, head, 4 );
		s.Write( head, 0, 8 );
		s.Write( data, 0, data.Length );

		// The CRC covers the chunk type and data.
		uint crc = 0xFFFFFFFF;
		crc = Crc32( crc, head, 4, 4 );
		crc = Crc32( crc, data, 0, data.Length );
		byte[] tail = new byte[4];
		WriteBigEndian( tail, 0, crc ^ 0xFFFFFFFF );
		s.Write( tail, 0, 4 );
	}

	static void WriteBigEndian( byte[] b, int at, uint v )
	{
		b[at] = (byte)( v >> 24 );
		b[at + 1] = (byte)( v >> 16 );
		b[at + 2] = (byte)( v >> 8 );
		b[at + 3] = (byte)v;
	}

	static uint[] _crcTable;

	static uint Crc32( uint crc, byte[] data, int offset, int count )
	{
		if( _crcTable == null )
		{
			uint[] table = new uint[256];
			for( uint n = 0; n < 256; n++ )
			{
				uint c = n;
				for( int k = 0; k < 8; k++ )
					c = ( c & 1 ) != 0 ? 0xEDB88320 ^ ( c >> 1 ) : c >> 1;
				table[n] = c;
			}
			_crcTable = table;
		}
		for( int i = offset; i < offset + count; i++ )
			crc = _crcTable[( crc ^ data[i] ) & 0xFF] ^ ( crc >> 8 );
		return crc;
	}
}
