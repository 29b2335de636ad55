/*
 * Saves the CAM conversion state into the active station's task as named string attributes and
 * restores it from there. OnSave writes two items. The robot-group data is serialized with
 * protobuf into one stream. Three singletons (converter settings, UI items, main data) are
 * serialized with BinaryFormatter into another. SaveStreamToStation gzips each stream and stores
 * it as Base64 under a prefixed item name. OnLoad reverses this through LoadStreamFromStation,
 * reinstalls the singletons in the order they were written, reattaches the protobuf data and
 * relinks targets, tool data and speeds; on failure both items are removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GUISupport;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.ToolBuilder;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Apart from its constants it has no fields: all persisted state lives in station attributes
    /// or in the singletons that OnSave reads and OnLoad replaces.
    /// </summary>
    public class StationSerializer
    {
        #region 定数

        /// <summary>
        /// Station内での名称に付与する識別文字列
        /// </summary>
        private const string NAME_PREFIX_IN_STATION = "__CAM_";
        /// <summary>
        /// 編集機能設定データを表す名称
        /// </summary>
        private const string NAME_CONFIG = "config";
        /// <summary>
        /// インポートファイルデータを表す名称
        /// </summary>
        private const string NAME_DATA = "data";

        #endregion
        
        #region プロパティ

		/// <summary>
		/// アクティブなステーションに自身の保存データが存在するか
		/// </summary>
        public bool RecordExists
        {
            get 
			{
                // Only the config item is checked, because OnSave and OnLoad always write or
                // remove the data and config items as a pair.
                return ObjAttributes.Exists(Station.ActiveStation.ActiveTask, BuildItemName(NAME_CONFIG));
            }
        }
        #endregion


        #region インスタンスのシリアライズ/デシリアライズ処理


        /// <summary>
        /// シリアライズ処理
        /// </summary>
        public bool OnSave()
        {
            Log("OnSave");
            // 戻り値
            bool result = false;

            Stream stream = null, settingsStream = null;
            try
            {
                // ロボットパスのみProtobufでシリアライズ
                stream = new MemoryStream();
                settingsStream = new MemoryStream();
                // Only RgData goes through protobuf; OnLoad later overwrites RobotGroupRoot.RgData
                // of the BinaryFormatter copy with this protobuf copy.
                ProtoBuf.Serializer.Serialize(stream, CAMConvertMainDatas.Instance.RobotGroupRoot.RgData);

                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The three objects are written back to back into one stream with no keys, so
                // OnLoad must read them in exactly this order: settings, UI items, main data.
                formatter.Serialize(settingsStream, UICAMConverterSettings.Instance);
                formatter.Serialize(settingsStream, UIItems.Instance);
                formatter.Serialize(settingsStream, CAMConvertMainDatas.Instance);

                // Both streams must be rewound: Compress reads from the current position, and
                // without this it would compress and store nothing.
                stream.Position = 0;
                settingsStream.Position = 0;

                // 保存
                SaveStreamToStation(NAME_DATA, stream);
                // SaveStreamToStation rethrows on error, so a failure in either call skips result
                // = true and lets the finally block clean up.
                SaveStreamToStation(NAME_CONFIG, settingsStream);
                // 戻り値設定
                result = true;
            }
            catch (System.Exception e)
            {
                Log("OnSave ex: {0}", e.ToString());
            }
            finally
            {
                if (settingsStream != null) settingsStream.Close();
                if (stream != null) stream.Close();
                // エラー時は保存したものは削除しておく
                if (!result)
                {
                    // Both items are removed even if only one was written, so the station never
                    // keeps half of a save.
                    RemoveFromStation(NAME_DATA);
                    RemoveFromStation(NAME_CONFIG);
                }
            }


            Log("OnSave done, result: {0}", result);

            // 戻り値を返す
            return result;
        }

        /// <summary>
        /// デシリアライズ処理
        /// </summary>
        public void OnLoad()
        {
            Log("OnLoad");
            // 戻り値
            bool result = false;

            Stream stream = null, settingsStream = null;
            try
            {
                // Each returned stream may be null or empty when the item is missing or cannot be
                // decoded; the check below treats any such case as no record.
                stream = LoadStreamFromStation(NAME_DATA);
                settingsStream = LoadStreamFromStation(NAME_CONFIG);
                if (stream != null && stream.Length != 0 && settingsStream != null && settingsStream.Length != 0)
                {

                    // The protobuf data is decoded first and kept aside until the main data object
                    // exists to receive it.
                    RobotGroupData rgData = ProtoBuf.Serializer.Deserialize<RobotGroupData>(stream);

                    System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                    // Each singleton is installed as soon as it is read, so reading stops at the
                    // first null and the later objects are not read from the stream.
                    UICAMConverterSettings uiSettings =(UICAMConverterSettings)formatter.Deserialize(settingsStream);
                    if (uiSettings != null)
                    {
                        UICAMConverterSettings.Instance = uiSettings;
                        UIItems items = (UIItems)formatter.Deserialize(settingsStream);
                        if (items != null)
                        {
                            UIItems.Instance = items;
                            CAMConvertMainDatas configData2 = (CAMConvertMainDatas)formatter.Deserialize(settingsStream);
                            if (configData2 != null)
                            {
                                // The group's data is replaced by the protobuf copy before
                                // Restore, so Restore and everything below work from that copy.
                                configData2.RobotGroupRoot.RgData = rgData;
                                CAMConvertMainDatas.Instance = configData2;
                                RobotGroup robotGroup = configData2.RobotGroupRoot;
                                // The group is restored before its program groups are walked
                                // below, and ToolSetup is restored before tools are looked up from
                                // it.
                                robotGroup.Restore();
                                // 逆解決の実行
                                configData2.ToolSetup.Restore();

                                // Targetconfigの設定を復帰
                                if (!robotGroup.Property.TargetconfigSettings.Settings.Inherit)
                                {
                                    // A group that does not inherit target configuration takes the
                                    // Config of the UIItems instance installed above.
                                    robotGroup.Property.TargetconfigSettings.Settings = UIItems.Instance.Config;
                                }

                                foreach (ProgramGroup pg in robotGroup.Programlist)
                                {
                                    pg.Restore();
                                    ProgramGroupData pgd = pg.GetProgramGroupData();

                                    // Each program group gets its tool data again from the
                                    // restored ToolSetup, looked up by its CutterTag.
                                    pgd.ToolData = configData2.ToolSetup.GetToolData(pgd.CutterTag);

                                    foreach (Operation opn in pg.Operationlist)
                                    {
                                        // Robot path targets hold only an index into this tool
                                        // path; the loop copies target data back from tgList, and
                                        // an index of -1 means no linked entry.
                                        List<TargetInfo> tgList = opn.GetToolPath();
                                        List < RobotInstructionNode > node = opn.GetRobotPath();

                                        for (int idx = 0; idx < node.Count; idx++)
                                        {
                                            RobotInstructionNode n = node[idx];

                                            if (n.Target1 != null)
                                            {
                                                int index = n.Target1.TargetInfoIndex;
                                                if (index != -1)
                                                {
                                                    n.Target1.GetDataFromTargetInfo(tgList[index]);
                                                }
                                            }
                                            if (n.Target2 != null)
                                            {
                                                int index = n.Target2.TargetInfoIndex;
                                                if (index != -1)
                                                {
                                                    n.Target2.GetDataFromTargetInfo(tgList[index]);
                                                }
                                            }
                                            // Speeds are relinked by name: SpeedList first, then
                                            // the SpeedInfo inside RotaryTableSpeedList. For
                                            // example, a name found only in a rotary table entry
                                            // gets that entry's SpeedInfo, and a name found in
                                            // neither list leaves SpeedInfo null.
                                            if (n.SpeedName == null)
                                            {
                                                n.SpeedInfo = null;
                                            }
                                            else
                                            {
                                                Speedinfo speed = UICAMConverterSettings.Instance.Options.SpeedList.Find(item => item.Name == n.SpeedName);
                                                if (speed == null)
                                                {
                                                    RotaryTableSpeed rSpeed = UICAMConverterSettings.Instance.Options.RotaryTableSpeedList.Find(item => item.SpeedInfo.Name == n.SpeedName);
                                                    speed = rSpeed != null ? rSpeed.SpeedInfo : null;
                                                }
                                                n.SpeedInfo = speed;
                                            }

                                        }
                                    }
                                }
                            }
                            // 戻り値設定
                            result = true;
                        }
                    }

                }
            }
            catch (System.Exception e)
            {
                Log("OnLoad ex: {0}", e.ToString());
            }
            finally
            {
                if (settingsStream != null) settingsStream.Close();
                if (stream != null) stream.Close();

                // エラー時はファイル自体を削除しとく
                if (!result)
                {
                    // A record that cannot be loaded is deleted as well, so RecordExists reports
                    // false afterwards.
                    RemoveFromStation(NAME_DATA);
                    RemoveFromStation(NAME_CONFIG);
                }
            }

            Log("OnLoad done, result: {0}", result);
        }

        #endregion

        #region Stationからの保存/読込

        /// <summary>
        /// 保存時に付与するアイテム名の文字列を生成する関数
        /// </summary>
        private string BuildItemName(string simpleName)
        {
            // For example, BuildItemName(NAME_CONFIG) gives NAME_PREFIX_IN_STATION followed by
            // "config". Every save, load and remove goes through this method, so all item names
            // share the prefix.
            return NAME_PREFIX_IN_STATION + simpleName;
        }

        /// <summary>
        /// 文字列データとしてステーションに保存する関数
        /// </summary>
        public void SaveObjectToStation(string name, string value)
        {
            // A null value writes nothing, and errors are only logged. SaveStreamToStation, by
            // contrast, rethrows.
            if (value == null)
            {
                return;
            }

            try
            {
                // If the active project is not a Station, the cast yields null and the following
                // dereference throws, which is caught below.
                Station station = Project.ActiveProject as Station;
                ObjAttributes.WriteString(station.ActiveTask, BuildItemName(name), value);
            }
            catch (System.Exception e)
            {
                Log("SaveObjectToStation ex:{0}", e.Message);
            }
        }

        /// <summary>
        /// 文字列データとしてステーションから取り出す関数
        /// </summary>
        /// <param name="name">保存時に付与したアイテム名</param>
        public string LoadObjectFromStation(string name)
        {
            string value = null;

            try
            {
                Station station = DRAVEVIO.Robotics.RobotStudio.Stations.Station.ActiveStation;
                // Returns null only when reading throws; a missing item yields the default passed
                // to ReadString.
                value = ObjAttributes.ReadString(station.ActiveTask, BuildItemName(name), string.Empty);
            }
            catch (System.Exception e)
            {
                Log("GetObjectFromStation ex:{0}", e.Message);
            }

            // 戻り値を返す
            return value;
        }

        /// <summary>
        /// シリアライズしたデータをステーション上に保存する関数
        /// </summary>
        public void SaveStreamToStation(string name, Stream stream)
        {
            if (stream == null)
            {
                return;
            }

            try
            {          
                Station station = Project.ActiveProject as Station;

                MemoryStream memoryStream = new MemoryStream();
                // Compress reads the source from its current position, so callers must rewind the
                // stream first.
                Compress(stream, memoryStream);

                // The compressed bytes are Base64-encoded so they can be stored through
                // WriteString, which takes a string.
                string value = Convert.ToBase64String(memoryStream.ToArray());
                memoryStream.Close();

                string itemName = BuildItemName(name);

                ObjAttributes.WriteString(station.ActiveTask, itemName, value);
            }
            catch (System.Exception e)
            {
                Log("SaveStreamToStation ex:{0}", e.Message);
                // The exception is rethrown so that OnSave sees the failure and removes both
                // items.
                throw;
            }
        }

        /// <summary>
        /// ステーション上に保存されているデータを読込む関数
        /// </summary>
        public Stream LoadStreamFromStation(string name)
        {
            MemoryStream sourceStream = null;
            Stream stream = null;

            try
            {
                Station station = Project.ActiveProject as Station;

                // Loading is the exact reverse of saving: read the string, Base64-decode it, then
                // gunzip it into a new stream.
                string value = ObjAttributes.ReadString(station.ActiveTask, BuildItemName(name), string.Empty);

                byte[] buffer = Convert.FromBase64String(value);
                sourceStream = new MemoryStream(buffer);
                stream = new MemoryStream();

                Decompress(sourceStream, stream);

                // The stream is rewound so deserializers start at the beginning. The caller owns
                // and closes the returned stream. On an exception the method may return null or a
                // partly filled stream.
                stream.Position = 0;
            }
            catch (System.Exception e)
            {
                Log("LoadStreamFromStation ex:{0}", e.Message);
            }
            finally
            {
                if (sourceStream != null)
                {
                    sourceStream.Close();
                }
            }

            return stream;
        }

        public void RemoveFromStation(string name)
        {
            // When there is no active station nothing is removed. This method has no catch, so any
            // exception from Remove reaches the caller.
            Station station = Project.ActiveProject as Station;
            if (station != null)
            {
                ObjAttributes.Remove(station.ActiveTask, BuildItemName(name));
            }
        }

        #endregion

        #region インスタンスのシリアライズ/デシリアライズ処理
        /// <summary>
        /// シリアライズ処理
        /// </summary>
        /// <returns>成功：true、失敗：false</returns>
        public bool SaveObjectToFile(string filename, object obj)
        {
            bool result = false;
            Stream stream = null;
            try
            {
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // FileMode.Create truncates an existing file, so a failed save has already
                // destroyed the previous content.
                stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream, obj);
                result = true;
            }
            catch (System.Exception e)
            {
                Log("SaveObjectToFile ex: {0}", e.ToString());
            }
            finally
            {
                if (stream != null) stream.Close();
            }
            // The partial file is deleted only after the stream has been closed above, because the
            // stream was opened with FileShare.None.
            if (!result) File.Delete(filename);
            return result;
        }

        /// <summary>
        /// デシリアライズ処理
        /// </summary>
        /// <returns>失敗：null</returns>
        public object LoadObjectFromFile(string filename)
        {
            object obj = null;
            try
            {
                // A missing file and a failed deserialization both return null; only the failure
                // is logged.
                if (File.Exists(filename))
                {
                    System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                    obj = formatter.Deserialize(stream);
                    stream.Close();
                }
            }
            catch (System.Exception e)
            {
                Log("LoadObjectFromFile ex: {0}", e.ToString());
            }
            return obj;
        }


        #endregion


        #region ファイルの圧縮/解凍処理
        /// <summary>
        /// 圧縮処理
        /// </summary>
        public static void Compress(Stream source, Stream dest)
        {
            // Copies in 1024-byte chunks. For example, 2500 bytes are read as 1024, 1024 and 452,
            // and the next read returns 0, which ends the loop.
            byte[] buffer = new byte[1024];
            int num;
            // leaveOpen is true so dest stays usable after the GZipStream is disposed; dest holds
            // complete gzip data only once the using block has ended.
            using (GZipStream gZIP = new GZipStream(dest, CompressionMode.Compress, true))
            {
                while ((num = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    gZIP.Write(buffer, 0, num);
                }
            }
        }

        /// <summary>
        /// 解凍処理
        /// </summary>
        public static void Decompress(Stream source, Stream dest)
        {
            byte[] buffer = new byte[1024];
            int num;
            // leaveOpen is true, so closing the source remains the caller's job; the output goes
            // to dest at its current position.
            using (GZipStream gZIP = new GZipStream(source, CompressionMode.Decompress, true))
            {
                while ((num = gZIP.Read(buffer, 0, buffer.Length)) > 0)
                {
                    dest.Write(buffer, 0, num);
                }
            }
        }
        #endregion

        #region Log
        public static void Log(string format, params object[] args)
        {
        }
        #endregion
    }
}
