// Stand-in for the FTP client helper of the developer tools: .NET FtpWebRequest; FTP_SERVER ("host:port") replaces the URL's host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

/// <summary>
/// Each call sends a new FtpWebRequest to a path resolved against root, with the stored credentials
/// and no kept connection; a WebException is printed, not thrown, so a failed listing returns
/// whatever names were read.
/// </summary>
public class ftp {
	Uri root;
	NetworkCredential credentials;

	public ftp(string hostIP, string userName, string password) {
		UriBuilder url = new UriBuilder(hostIP);
		string server = Environment.GetEnvironmentVariable("FTP_SERVER");
		if (!string.IsNullOrEmpty(server)) {
			string[] hostPort = server.Split(':');
			url.Host = hostPort[0];
			url.Port = hostPort.Length > 1 ? int.Parse(hostPort[1]) : 21;
		}
		root = url.Uri;
		credentials = new NetworkCredential(userName, password);
	}

	FtpWebRequest request(string remote, string method) {
		FtpWebRequest r = (FtpWebRequest)WebRequest.Create(new Uri(root, remote));
		r.Method = method;
		r.Credentials = credentials;
		r.KeepAlive = false;
		return r;
	}

	public string[] directoryListSimple(string directory) {
		List<string> names = new List<string>();
		try {
			using (WebResponse response = request(directory, WebRequestMethods.Ftp.ListDirectory).GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
				string line;
				while ((line = reader.ReadLine()) != null) names.Add(line);
			}
		} catch (WebException e) {
			Console.WriteLine("[ftp] list " + directory + ": " + e.Message);
		}
		return names.ToArray();
	}

	public void upload(string remoteFile, string localFile) {
		try {
			FtpWebRequest r = request(remoteFile, WebRequestMethods.Ftp.UploadFile);
			using (Stream remote = r.GetRequestStream()) using (FileStream local = File.OpenRead(localFile)) local.CopyTo(remote);
			r.GetResponse().Close();
		} catch (WebException e) {
			Console.WriteLine("[ftp] upload " + remoteFile + ": " + e.Message);
		}
	}

	public void download(string remoteFile, string localFile) {
		try {
			using (WebResponse response = request(remoteFile, WebRequestMethods.Ftp.DownloadFile).GetResponse())
			using (Stream remote = response.GetResponseStream()) using (FileStream local = File.Create(localFile)) remote.CopyTo(local);
		} catch (WebException e) {
			Console.WriteLine("[ftp] download " + remoteFile + ": " + e.Message);
		}
	}
}
