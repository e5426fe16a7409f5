// Stands in for the Boxit Dropbox plug-in (its client, metadata, roots and token). A local folder,
// BoxitClient.accountFolder (set by the host), plays the Dropbox account; Link marks the client
// linked at once (the web sign-in is not rebuilt). Each request answers on a later frame, as the
// plug-in's web calls do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Boxit {

	public enum ROOT { dropbox, sandbox }

	public class oAuthToken {
	}

	public class MetaData {
		public string Path;
		public bool Is_Dir;
		public bool Is_Deleted;
		public string Rev;
		public string Hash;
		public long Bytes;
		public DateTime Modified;
		public List<MetaData> Contents = new List<MetaData>();

		public override string ToString() {
			StringBuilder sb = new StringBuilder(Line());
			foreach (MetaData entry in Contents) {
				sb.Append("\n  ").Append(entry.Line());
			}
			return sb.ToString();
		}

		string Line() {
			if (Is_Dir) {
				return string.Format("{0} (folder, hash {1})", Path, Hash);
			}
			return string.Format("{0} (rev {1}, {2} bytes, modified {3:yyyy-MM-dd HH:mm:ss}{4})", Path, Rev, Bytes, Modified, Is_Deleted ? ", deleted" : "");
		}
	}

	public class BoxitClient : MonoBehaviour {
		/// <summary>The folder that stands for the account; both roots name it (the app's own folder).</summary>
		public static string accountFolder = "Dropbox";

		static long lastRequestID;
		static Runner runner;

		public bool IsLinked {
			get { return PlayerPrefs.GetInt("Boxit.linked", 0) == 1; }
		}

		public long Link(Action<long, oAuthToken> success, Action<long, string> failure) {
			PlayerPrefs.SetInt("Boxit.linked", 1);
			PlayerPrefs.Save();
			return Answer(delegate(long id) {
				success(id, new oAuthToken());
			});
		}

		public void Unlink() {
			PlayerPrefs.SetInt("Boxit.linked", 0);
			PlayerPrefs.Save();
		}

		public long GetMetaData(ROOT root, string path, Action<long, MetaData> success, Action<long, string> failure,
			long fileLimit = 10000, string hash = null, bool list = true, bool includeDeleted = false, string rev = null, string locale = null) {
			return Answer(delegate(long id) {
				string local = LocalPath(path);
				MetaData data = Meta(local, list);
				if (data == null) {
					failure(id, "Path not found: " + RemotePath(local));
				}
				else if (!data.Is_Dir && rev != null && rev != data.Rev) {
					failure(id, "Revision not found: " + rev);
				}
				else if (data.Is_Dir && hash != null && hash == data.Hash) {
					// Same hash as the caller's copy: nothing changed.
					success(id, null);
				}
				else if (data.Contents.Count > fileLimit) {
					failure(id, "Too many entries: more than " + fileLimit);
				}
				else {
					success(id, data);
				}
			});
		}

		/// <summary>Only the revision the folder holds can be had: any other fails.</summary>
		public long Restore(ROOT root, string path, string rev, Action<long, MetaData> success, Action<long, string> failure, string locale = null) {
			return Answer(delegate(long id) {
				string local = LocalPath(path);
				MetaData data = File.Exists(local) ? Meta(local, false) : null;
				if (data == null) {
					failure(id, "File not found: " + RemotePath(local));
				}
				else if (data.Rev != rev) {
					failure(id, "Revision not found: " + rev);
				}
				else {
					success(id, data);
				}
			});
		}

		public long DownloadFileIfRemoteNewer(ROOT root, string remotePath, string localPath,
			Action<long, string> success, Action<long, string> failure, Action<long, float> progress) {
			long id = ++lastRequestID;
			Run().StartCoroutine(Download(id, LocalPath(remotePath), localPath, success, failure, progress));
			return id;
		}

		IEnumerator Download(long id, string remote, string localPath, Action<long, string> success, Action<long, string> failure, Action<long, float> progress) {
			yield return null;
			if (!File.Exists(remote)) {
				failure(id, "File not found: " + RemotePath(remote));
				yield break;
			}
			// The local copy is kept when it is as new as the account's.
			if (!File.Exists(localPath) || File.GetLastWriteTimeUtc(localPath) < File.GetLastWriteTimeUtc(remote)) {
				byte[] bytes = File.ReadAllBytes(remote);
				const int chunk = 64 * 1024;
				for (int done = 0; done < bytes.Length; done += chunk) {
					if (progress != null) progress(id, (float)done / bytes.Length);
					yield return null;
				}
				File.WriteAllBytes(localPath, bytes);
			}
			if (progress != null) progress(id, 1f);
			success(id, localPath);
		}

		static string LocalPath(string path) {
			return Path.Combine(Path.GetFullPath(accountFolder), (path ?? string.Empty).Trim('/', '\\'));
		}

		static string RemotePath(string local) {
			string rel = Path.GetRelativePath(Path.GetFullPath(accountFolder), local).Replace('\\', '/');
			return rel == "." ? "/" : "/" + rel;
		}

		static MetaData Meta(string local, bool list) {
			if (File.Exists(local)) {
				FileInfo info = new FileInfo(local);
				return new MetaData { Path = RemotePath(local), Bytes = info.Length, Modified = info.LastWriteTimeUtc,
					Rev = info.LastWriteTimeUtc.Ticks.ToString("x") };
			}
			if (!Directory.Exists(local)) {
				return null;
			}
			MetaData dir = new MetaData { Path = RemotePath(local), Is_Dir = true, Modified = Directory.GetLastWriteTimeUtc(local) };
			StringBuilder sig = new StringBuilder();
			List<string> entries = new List<string>(Directory.GetFileSystemEntries(local));
			entries.Sort(StringComparer.Ordinal);
			foreach (string entry in entries) {
				MetaData child = Meta(entry, false);
				sig.Append(child.Path).Append(child.Rev).Append('\n');
				if (list) dir.Contents.Add(child);
			}
			dir.Hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(sig.ToString()))).ToLowerInvariant();
			return dir;
		}

		static long Answer(Action<long> reply) {
			long id = ++lastRequestID;
			Run().StartCoroutine(Later(id, reply));
			return id;
		}

		static IEnumerator Later(long id, Action<long> reply) {
			yield return null;
			reply(id);
		}

		/// <summary>Requests run on an object of their own, so they finish even when the caller's window is hidden.</summary>
		static Runner Run() {
			if (runner == null) {
				GameObject go = new GameObject("Boxit requests");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			return runner;
		}

		public class Runner : MonoBehaviour { }
	}
}
