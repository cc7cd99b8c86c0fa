/*
 * Keeps the local record of which asset bundles are on disk and at what hash, and brings that
 * record to a target version. Initialize reads the record from a binary file under the manager's
 * local file path. Merge fetches the target list named by a new hash, deletes bundles the list
 * drops, and queues new or changed bundles either for download or for a copy out of the streaming
 * path. The copies run first and the downloads after them, and the record's Hash moves to the
 * target only once both queues are empty. Every Merge ends by sending VersionSwitchCompleted to
 * this GameObject, where the manager sets its status to Completed.
 */
namespace renrivel
{

	using System.Collections;
	using System.Collections.Generic;
	using System;
	using System.IO;
	using System.Text;
	using UnityEngine;

	public class NBAssetBundleVersionControl : MonoBehaviour
	{
		private string FileName = string.Empty;

		/// <summary>
		/// Caps how many download operations MergeNetwork keeps running at once.
		/// </summary>
		const int MAX_THEAD_OF_DOWN_LOAD = 3;

		/// <summary>
		/// Bundles recorded as present locally, keyed by bundle name; this is what the version file
		/// stores and what GetAssetBundleConfig answers from.
		/// </summary>
		Dictionary<string, GameConfigAssetBundle> _ConfigDic = new Dictionary<string, GameConfigAssetBundle> ();
		/// <summary>
		/// Entries of the target list, rebuilt from scratch each time a new target hash is fetched.
		/// </summary>
		Dictionary<string, GameConfigAssetBundle> _TargetConfigDic = new Dictionary<string, GameConfigAssetBundle> ();
		/// <summary>
		/// Bundles to copy from the streaming path, then waiting downloads, then running downloads;
		/// IsMergeCompleted is true only when all three are empty.
		/// </summary>
		LinkedList<GameConfigAssetBundle> configsNeedToUpdatedFromStreamPath = new LinkedList<GameConfigAssetBundle> ();
		LinkedList<GameConfigAssetBundle> _AssetWaitingDownloadConfig = new LinkedList<GameConfigAssetBundle> ();
		LinkedList<NBAssetBundleDownLoadOperation> _AssetDownloadingOperationsQueue = new LinkedList<NBAssetBundleDownLoadOperation> ();

		public string Hash { get;protected set;}

		public string TargetHash { get; protected set; }

		public GameConfigAssetBundle GetAssetBundleConfig( string assetName )
		{
			GameConfigAssetBundle config = null;
			_ConfigDic.TryGetValue (assetName, out config);
			return config;
		}

		public bool IsMergeCompleted {
			get{ return IsMergeNetworkCompleted && IsMergeStreamingPathCompleted;}
		}

		public bool IsMergeNetworkCompleted {
			get { return _AssetWaitingDownloadConfig.Count == 0 && _AssetDownloadingOperationsQueue.Count == 0; }
		}

		public bool IsMergeStreamingPathCompleted {
			get{ return configsNeedToUpdatedFromStreamPath.Count == 0;}
		}

		/// <summary>
		/// Must run before Merge, which dereferences Hash, and before WriteData, which needs
		/// FileName.
		/// </summary>
		public void Initialize()
		{
            FileName = Path.Combine(NBAssetBundleManager.LOCAL_FILE_PATH, "assetbundleversion.abv");
            Debug.Log("LocalVersionFile : " + FileName);

            try {
                // A short read raises EndOfStreamException, which is an IOException and lands in
                // the catch below.
                ParseDataFromLocalFile ();
            } catch (IOException) {
                // A version file cut short (the app stopped while writing it) counts as none.
                Hash = "NULL";
                _ConfigDic.Clear ();
            }

			DumpHash ();
		}

		public IEnumerator Merge(string NewVersionHash,bool IsDelayDownloadStep,System.Action callback)
		{
			// A missing record leaves Hash as "NULL", so a normal hash forces a full merge.
			if (Hash.Equals (NewVersionHash)) {
				TargetHash = NewVersionHash;
				this.SendMessage("VersionSwitchCompleted");
				if( callback != null ) {callback ();}
				yield break;
			}

			// A TargetHash already equal to the new hash means an earlier call fetched this list,
			// for example with IsDelayDownloadStep, so its queues are resumed rather than rebuilt.
			if( NewVersionHash.Equals ( TargetHash ) == false )
			{
				TargetHash = NewVersionHash;
                NBAssetBundleManager.GetSingleton ().ManagerStatus = NBAssetBundleManager.Status.ProcessData;
				yield return StartCoroutine( DownloadAndReadTargetVersionFile () );
			}

			if (!IsMergeStreamingPathCompleted) {
				yield return StartCoroutine (MergeStreamingPath ());
			}
				
			// Waiting downloads keep IsMergeCompleted false here, so Hash stays at the old version
			// until a later Merge with the same hash runs MergeNetwork.
			if (IsDelayDownloadStep) {
				CheckIfMergeCompletedAndWriteLocalVersion (callback);
				yield break;
			}

			yield return StartCoroutine (MergeNetwork ());
			CheckIfMergeCompletedAndWriteLocalVersion (callback);

        }

		IEnumerator DownloadAndReadTargetVersionFile()
		{
			_TargetConfigDic.Clear ();
			_AssetWaitingDownloadConfig.Clear ();
			_AssetDownloadingOperationsQueue.Clear ();
			configsNeedToUpdatedFromStreamPath.Clear ();

            string url = Path.Combine(NBAssetBundleManager.DOWNLOAD_SERVER_PATH,TargetHash+".txt");
            
			Debug.Log("DownloadAndReadTargetVersionFile : "+url);

			WWW request = new WWW(url);
			while( !request.isDone )
			{
				yield return new WaitForFixedUpdate ();
			}
			// A failed list keeps the local bundles and version.
			if (request.error != null) {
				Debug.LogError ("DownloadAndReadTargetVersionFile : " + request.error);
				// The queues were cleared above, so the final check sees a finished merge and
				// rewrites the unchanged hash.
				TargetHash = Hash;
				yield break;
			}
				
			MemoryStream ms = new MemoryStream ( request.bytes ); 
			StreamReader sr = new StreamReader (ms, Encoding.UTF8);
			string line ;
			while( (line = sr.ReadLine())!= null )
			{
				GameConfigAssetBundle config = new GameConfigAssetBundle (line);
				Debug.Log ("Add New Config " + config);
				// Add throws if the list names the same bundle twice.
				_TargetConfigDic.Add (config.name, config);
			}

			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			string[] keys = new string[_ConfigDic.Count];
			_ConfigDic.Keys.CopyTo (keys, 0);
			foreach (var key in keys) {
				if( !_TargetConfigDic.ContainsKey(key) )
				{
					Debug.Log ("Delete AssetBundle Which Already been removed : " + key);
					FileInfo fileInfo = new FileInfo (_ConfigDic [key].PathInLocalDisk);
					if (fileInfo.Exists) {
						fileInfo.Delete ();
					}
					_ConfigDic.Remove (key);
				}
			}

			Debug.Log ("Write Data");
			// Written before queuing, so the record never lists the deleted files; changed bundles
			// keep their old entry and hash until UpdateVersion, so an interrupted merge re-queues
			// them next time.
			WriteData ();

			foreach (var pair in _TargetConfigDic) {
				GameConfigAssetBundle config = pair.Value;
				GameConfigAssetBundle local_config = null;
				if (_ConfigDic.TryGetValue (pair.Value.name, out local_config)) {
					// object.Equals also compares cleanly when either hash is null.
					if (!object.Equals (config.hash, local_config.hash)) {
						Debug.Log ("Find Out Hash Code Updated : " + config.name + " FROM : " + local_config.hash + " TO : " + config.hash);
						if (config.type == ASSET_BUNDLE_TYPE.FilePath) {
							Debug.Log ("Push AssetBundle : " + config.name + " Into Download Queue");
							_AssetWaitingDownloadConfig.AddLast (config);
						} else {
							Debug.Log ("Push AssetBundle : " + config.name + " Into StreamPath Process Queue");
							configsNeedToUpdatedFromStreamPath.AddLast (config);
						}
					}
				} else {
					Debug.Log ("Find New AssetBundle Be Added!" + config.name);
					if (config.type == ASSET_BUNDLE_TYPE.FilePath) {
						Debug.Log ("Push AssetBundle : " + config.name + " Into Download Queue");
						_AssetWaitingDownloadConfig.AddLast (config);
					} else {
						Debug.Log ("Push AssetBundle : " + config.name + " Into StreamPath Process Queue");
						configsNeedToUpdatedFromStreamPath.AddLast (config);
					}
				}
			}
		}

		public IEnumerator MergeNetwork()
		{
			while (!IsMergeNetworkCompleted) {
				while (_AssetWaitingDownloadConfig.Count > 0 && _AssetDownloadingOperationsQueue.Count < MAX_THEAD_OF_DOWN_LOAD) {
					GameConfigAssetBundle config = _AssetWaitingDownloadConfig.First.Value;
					NBAssetBundleDownLoadOperation operation = new NBAssetBundleDownLoadOperation (config);
					operation.Load ();
					_AssetDownloadingOperationsQueue.AddLast (operation);
					_AssetWaitingDownloadConfig.RemoveFirst ();
				}

				// The batch is drained fully before the outer loop refills it, so seven waiting
				// bundles run as batches of 3, 3 and 1.
				while (_AssetDownloadingOperationsQueue.Count > 0) {
					LinkedList<NBAssetBundleDownLoadOperation>.Enumerator iter = _AssetDownloadingOperationsQueue.GetEnumerator();
					while (iter.MoveNext()) {
						if (!iter.Current.Update ()) {
							// Remove invalidates the enumerator, hence the break; at most one
							// finished operation leaves per fixed-update tick.
							_AssetDownloadingOperationsQueue.Remove (iter.Current);
							break;
						}
					}
					yield return new WaitForFixedUpdate ();
				}
			}
		}

		public IEnumerator MergeStreamingPath()
		{
			while (configsNeedToUpdatedFromStreamPath.Count > 0) {
				GameConfigAssetBundle bundle = configsNeedToUpdatedFromStreamPath.First.Value;
				string path = Path.Combine (NBAssetBundleManager.LOCAL_STREAM_PATH, bundle.name);
				WWW www = new WWW (path);
				while (!www.isDone) {
					yield return new  WaitForFixedUpdate ();
				}
				Debug.Log ("Bytes Count:" + www.bytes.Length);
				Debug.Log ("Error:" + (string.IsNullOrEmpty (www.error) ? "null" : www.error));
				// A failed read writes nothing and stays queued, so the merge is not recorded as done.
				if (!string.IsNullOrEmpty (www.error)) {
					www.Dispose ();
					yield break;
				}
				// An existing file is truncated, so a shorter new bundle leaves no old bytes
				// behind.
				FileStream fs = NBAssetBundleManager.OpenFileToWrite (bundle.PathInLocalDisk);
				BinaryWriter bw = new BinaryWriter (fs);
				bw.Write (www.bytes);
				bw.Flush ();
				fs.Flush ();
				bw.Close ();
				fs.Close ();
				www.Dispose ();
				Debug.Log ("Write Stream Path Assets: " + bundle.ToString ());
				configsNeedToUpdatedFromStreamPath.RemoveFirst ();
				// The record is updated only after the file is written, so an entry never points
				// at a bundle that was not copied.
				UpdateVersion (bundle);
				yield return new WaitForFixedUpdate ();
			}
		}

		public void CheckIfMergeCompletedAndWriteLocalVersion(System.Action callback)
		{
			if (IsMergeCompleted) {
				// Both queues are empty here, so every target entry is on disk and the new hash
				// can be stored.
				Hash = TargetHash;
				WriteData ();
			}
			CheckAssetBundlePath ();
			this.SendMessage ("VersionSwitchCompleted");
			if (callback != null) {
				callback ();
			}
		}

		/// <summary>
		/// Only logs whether each recorded path exists; nothing is changed.
		/// </summary>
		public void CheckAssetBundlePath()
		{
			Debug.Log ("CheckAssetBundlePath()");
			var iter = _ConfigDic.GetEnumerator();
			bool bFileExist;
			while( iter.MoveNext() )
			{
				bFileExist = File.Exists(iter.Current.Value.PathInLocalDisk);
				Debug.Log((bFileExist? " Completed ":" Null ")+iter.Current.Key+":"+iter.Current.Value.PathInLocalDisk);
			}
		}

		void ParseDataFromLocalFile()
		{
			// Reads a length-prefixed hash string, an Int32 count, then that many entries, the
			// same order WriteData writes.
			if (File.Exists (FileName)) {
				using FileStream fileStream = new FileStream (FileName, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader (fileStream);
				Hash = br.ReadString ();
				int count = br.ReadInt32 ();
				for (int i = 0; i < count; ++i) {
					GameConfigAssetBundle bundle = new GameConfigAssetBundle (br);
					_ConfigDic.Add (bundle.name, bundle);
				}
				br.Close ();
				fileStream.Close ();
			} else {
				Hash = "NULL";
			}
		}

		public void DumpHash()
		{
			Debug.Log ("------DumpHash------");
			var iter = _ConfigDic.GetEnumerator();
			while( iter.MoveNext() )
			{
				Debug.Log("Name:"+iter.Current.Key + " Hash:"+iter.Current.Value.hash);
			}
		}

		private void WriteData()
		{
			// The whole file is rewritten on each call, so every UpdateVersion costs one full
			// write.
			FileStream fileStream = NBAssetBundleManager.OpenFileToWrite (FileName);
			BinaryWriter bw = new BinaryWriter (fileStream);
			bw.Write (Hash);
			bw.Write (_ConfigDic.Count);
			DumpHash ();
			var iter = _ConfigDic.GetEnumerator();
			while( iter.MoveNext() )
			{
				iter.Current.Value.WriteTo (bw);
			}
			bw.Flush ();
			fileStream.Flush ();
			bw.Close ();
			fileStream.Close ();
			Debug.Log ("Write Data Completed! " + FileName);
		}

		public void UpdateVersion( GameConfigAssetBundle config )
		{
			GameConfigAssetBundle localVersion = null;
			if (_ConfigDic.TryGetValue (config.name, out localVersion)) {
				// Copying into the existing object means configs already handed out by
				// GetAssetBundleConfig see the new values.
				localVersion.CopyFrom (config);
			} else {
				_ConfigDic.Add (config.name, config);
			}
			WriteData ();
		}
}
}
