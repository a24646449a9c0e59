/*
 * Adds the feature classes of a DM feature dataset to an ArcGIS Pro map, each as a layer styled
 * from a scale-specific layer file. Execute picks the target map first: it reuses an open or
 * existing map with the given name, or creates a new one. Then, on the QueuedTask thread, it opens
 * the geodatabase and dataset and hands the feature classes to CreateLayers. CreateLayers reads
 * the scale, builds a layer file path from each class name and scale, adds the layers to a new
 * group layer, and warns about codes that have no symbol definition. Every message, warning and
 * error goes through ProgressReport to the caller's handler. IsCancel is checked between classes
 * and is set to true when the run ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace OBVOZO.ElraVo.DMImporter
{
    /// <summary>
    /// DM 図式情報処理クラス
    /// </summary>
    public class DMSymbol
    {
        /// <summary>
        /// キャンセル中か
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// 入力フィーチャデータセット
        /// </summary>
        public string InputFeatureDataset { get; set; }
        /// <summary>
        /// 出力レイヤーマッピング名
        /// </summary>
        public string OutMap { get; set; }
        /// <summary>
        /// 新規フレームか
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// 時点修正の標高点にポイントのある図式を使用
        /// </summary>
        public bool IsKbn99 { get; set; }

        /// <summary>
        /// This holds the handler passed to Execute. ProgressReport uses it and does nothing while
        /// it is null.
        /// </summary>
        private IProgress<Tuple<TraceLevel, int, string, bool>> _Progress = null;

        /// <summary>
        /// 処理を実行する
        /// </summary>
        /// <param name="progress">進捗を受けとるハンドラ</param>
        public async void Execute(IProgress<Tuple<TraceLevel, int, string, bool>> progress)
        {
            _Progress = progress;
            IsCancel = false;

            // The first report lists every public property as "Name=value", one per line, at level
            // Off. A null value shows as empty.
            var props = GetType().GetProperties().Select(x => x.Name + "=" + x.GetValue(this, null)?.ToString());
            ProgressReport(TraceLevel.Off, string.Join(Environment.NewLine, props), -1);

            //フォント確認
            using (InstalledFontCollection fonts = new())
            {
                // Fewer than two installed font families whose names start with "DM_" only produce
                // an error report. Processing still continues.
                if (fonts.Families.Count(ff => ff.Name.StartsWith("DM_")) < 2)
                {
                    ProgressReport(TraceLevel.Error, "DM 用フォントがインストールされていません");
                }
            }

            //処理開始
            Map map = null;
            //表示中のマップペインから出力レイヤーマップを指定されたマップを取得
            IsNew = !ActivePaneMap(OutMap);

            // Map, project and geodatabase calls below run inside QueuedTask.Run. Any exception is
            // caught here and reported with stop set to true, so the caller is never left waiting
            // on a thrown exception.
            await QueuedTask.Run(async () =>
            {
                var startdt = DateTime.Now;
                ProgressReport(TraceLevel.Info, $"開始時間:{startdt.ToString()}");
                try
                {
                    //既存マップを取得又は、新規マップを作成
                    map = IsNew ? await CreateMap() : await LoadMap(OutMap);

                    //元データのフィーチャデータセットのフィーチヤクラス一覧を取得
                    string gdbPath = Path.GetDirectoryName(InputFeatureDataset);
                    // For a path like "C:\data\dm.gdb\FD", gdbPath is "C:\data\dm.gdb" and fdName
                    // is "FD".
                    string fdName = Path.GetFileName(InputFeatureDataset);
                    // A ".sde" extension selects an enterprise connection file, and anything else
                    // is treated as a file geodatabase. The dynamic cast lets the matching
                    // Geodatabase constructor be chosen at run time.
                    object connector = Path.GetExtension(gdbPath).Equals(".sde", StringComparison.OrdinalIgnoreCase) ? new DatabaseConnectionFile(new Uri(gdbPath)) : new FileGeodatabaseConnectionPath(new Uri(gdbPath));
                    Geodatabase geodatabase = new Geodatabase((dynamic)connector);
                    using (Geodatabase dataStore = geodatabase)
                    using (FeatureDataset fd = dataStore.OpenDataset<FeatureDataset>(fdName))
                    {
                        // Each name that DatasetChecker lists is opened inside the feature
                        // dataset. Names that fail to open become null and are dropped, so a
                        // missing class is silently left out.
                        List<FeatureClass> fclist = new DatasetChecker(gdbPath).FcList.Select(fcname =>
                        {
                            try
                            {
                                return fd.OpenDataset<FeatureClass>(fcname);
                            }
                            catch (Exception)
                            {
                                return null;
                            }
                        }).Where(fc => fc != null).ToList();

                        try
                        {
                            CreateLayers(fdName, fclist, map, dataStore);
                        }
                        finally
                        {
                            // The classes are disposed even when CreateLayers throws. The
                            // Geodatabase and dataset are disposed by their using blocks.
                            foreach (FeatureClass fc in fclist)
                            {
                                fc.Dispose();
                            }
                        }
                    }

                    if (IsCancel)
                    {
                        ProgressReport(TraceLevel.Warning, "キャンセルしました", 0, true);
                    }
                    else
                    {
                        ProgressReport(TraceLevel.Info, "完了しました", 100);
                    }
                }
                catch (InvalidOperationException etxp)
                {
                    // An InvalidOperationException is reported with its message only. Other
                    // exceptions also report their source, target site and stack trace.
                    ProgressReport(TraceLevel.Error, etxp.Message, -1, true);
                }
                catch (Exception etxp)
                {
                    ProgressReport(TraceLevel.Error, etxp.Message + Environment.NewLine + etxp.Source + Environment.NewLine + etxp.TargetSite + Environment.NewLine + etxp.StackTrace, -1, true);
                }
                finally
                {
                    // IsCancel is set to true whether the run succeeds, fails or is cancelled, so
                    // a later check of this flag sees a finished run as cancelled until Execute
                    // resets it.
                    IsCancel = true;
                    var enddt = DateTime.Now;
                    var ts = enddt - startdt;
                    // The "hh" format shows only the hours part of the duration, so 25 hours 3
                    // minutes prints as 01:03:00.
                    ProgressReport(TraceLevel.Info, $"終了時間:{enddt.ToString()} （経過時間:{ts.ToString(@"hh\:mm\:ss")}）");
                }
            });
        }

        /// <summary>
        /// ペインが開いているか
        /// </summary>
        /// <param name="mapname">指定ペイン名</param>
        /// <returns></returns>
        private bool ActivePaneMap(string mapname)
        {
            //active pane has mapview 
            Pane currentpane = FrameworkApplication.Panes.ActivePane;
            // A match comes first from the active pane, by the name of the map it shows. Failing
            // that, the first map pane whose caption equals the name is activated. Any match makes
            // Execute reuse the named map instead of creating one.
            if (currentpane != null && currentpane is IMapPane mapPane && mapPane.MapView?.Map?.Name == mapname)
            {
                return true;
            }
            //find open map pane with caption
            foreach (Pane pe in FrameworkApplication.Panes)
            {
                if (pe is IMapPane cv && cv.Caption == mapname)
                {
                    (cv as Pane).Activate();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 存在するマップを取得する
        /// </summary>
        /// <param name="mapname">マップ名</param>
        /// <returns>マップ</returns>
        private async Task<Map> LoadMap(string mapname)
        {
            Map map = null;

            IEnumerable<MapProjectItem> enableMapItems = Project.Current.GetItems<MapProjectItem>();
            // The first project map whose name matches is returned. If none matches, the result is
            // null and is passed on to CreateLayers unchanged.
            MapProjectItem existMap = enableMapItems.FirstOrDefault(m => m?.GetMap() is Map map && map.Name == mapname);
            if (existMap != null)
            {
                map = existMap.GetMap();
            }
            return map;
        }

        /// <summary>
        /// 新しくマップを作成する
        /// </summary>
        /// <returns>マップ</returns>
        private async Task<Map> CreateMap()
        {
            //マップ名重複回避
            Project proj = Project.Current;
            string newname = "Map";
            // The first unused name among "Map", "Map1" … "Map99" is chosen. For example, if "Map"
            // and "Map1" exist, the new map is "Map2". If all 100 are taken, the loop ends on
            // "Map99" anyway.
            for (var i = 0; i < 100; i++)
            {
                newname = (i == 0 ? "Map" : "Map" + i.ToString());
                if (proj.GetItems<MapProjectItem>().Count(mpi => mpi?.GetMap() is Map m && m.Name == newname) == 0)
                {
                    break;
                }
            }

            //新規マップ作成
            Map newmap = MapFactory.Instance.CreateMap(newname, MapType.Map, MapViewingMode.Map, Basemap.None);
            //新規マップオープン
            await FrameworkApplication.Panes.CreateMapPaneAsync(newmap);

            return newmap;
        }

        /// <summary>
        /// DM のレイヤーを作成する
        /// </summary>
        /// <param name="fdName">データベース名</param>
        /// <param name="fclist">フィーチャクラスリスト</param>
        /// <param name="map">マップ</param>
        /// <param name="gdb">ジオデータベース</param>
        private void CreateLayers(string fdName, List<FeatureClass> fclist, Map map, Geodatabase gdb)
        {
            //グループレイヤーを作成する
            //同じデータを出力する為のグループレイヤー名
            string groupname = fdName;
            // The group name works the same way, trying fdName, then fdName_1 up to fdName_999 and
            // searching nested layers too. The group is inserted at index 0, the top of the map.
            for (var i = 0; i < 1000; i++)
            {
                groupname = (i == 0 ? fdName : fdName + "_" + i.ToString());
                if (map.FindLayers(groupname, true).Count == 0)
                {
                    break;
                }
            }
            GroupLayer group = LayerFactory.Instance.CreateGroupLayer(map, 0, groupname);

            long lngScale = 0;

            //縮尺を取得しクラスに保持
            foreach (FeatureClass fc in fclist)
            {
                // Only the first row of each class that has lngScale is read. When several such
                // classes exist, the last one read wins, and an empty class is skipped.
                if (fc.GetDefinition().FindField("lngScale") >= 0)
                {
                    using (RowCursor cursor = fc.Search(null, true))
                    {
                        if (cursor.MoveNext())
                        {
                            using (Feature feature = (Feature)cursor.Current)
                            {
                                lngScale = Convert.ToInt32(feature["lngScale"]);
                            }
                        }
                    }
                }
            }

            //レイヤー作成用リスト
            List<Layer> layers = new();

            foreach (FeatureClass fc in fclist)
            {
                if (IsCancel) break;
                //--------------------
                //レイヤー作成
                //--------------------
                string fcname = fc.GetName();
                FeatureClassDefinition fcdef = fc.GetDefinition();
                ProgressReport(TraceLevel.Info, "マップにレイヤーを出力しています:" + fcname);

                //対象レイヤーファイル名
                string lyrfile = "";
                // A class with a lngScale field always gets dmdt_zukaku.lyrx, whatever the scale.
                if (fcdef.FindField("lngScale") > 0)
                {
                    //all use
                    lyrfile = Path.Combine(Constants.GetLayerPath(), "dmdt_zukaku.lyrx");
                }
                else if (lngScale != 250 && lngScale != 500 && lngScale != 1000 && lngScale != 2500 && lngScale != 5000)
                {
                    lyrfile = "";
                    // This warning is repeated for every class when the scale is outside the five
                    // values. The empty path then falls through to a default-styled layer.
                    ProgressReport(TraceLevel.Warning, "「縮尺」が 250/500/1000/2500/5000 以外の場合、国土地理院の大縮尺数値地形図図式は適用は行されません");
                }
                else
                {
                    // The scale is padded to four digits, so 250 gives "DMLayer0250" and 5000
                    // gives "DMLayer5000".
                    string lyrfolder = Path.Combine(Constants.GetLayerPath(), "DMLayer" + lngScale.ToString("0000"));
                    if (Regex.IsMatch(fcname, "_[0-9]{2}$"))
                    {
                        fcname = fcname.Substring(0, fcname.Length - 3);//add 15 050 01->15 050 only レイヤーファイル名を指定する為_2桁削除
                    }

                    if (fcname.Substring(fcname.Length - 2, 1) == "_")
                    {
                        // A name ending in "_x" takes the five characters before that suffix;
                        // otherwise the last five characters are used. For example, "X_15050_01"
                        // is trimmed to "X_15050", which at scale 500 gives
                        // DMLayer0500\dmdt_15050_500.lyrx. From here on, fcname stays trimmed,
                        // also for the "_E7" test and the code check.
                        lyrfile = Path.Combine(lyrfolder, "dmdt_" + fcname.Substring(fcname.Length - 7, 5) + "_" + lngScale.ToString() + ".lyrx");
                    }
                    else
                    {
                        lyrfile = Path.Combine(lyrfolder, "dmdt_" + fcname.Substring(fcname.Length - 5, 5) + "_" + lngScale.ToString() + ".lyrx");
                        if (IsKbn99)
                        {
                            string lyrfile2 = Path.Combine(lyrfolder, "99", "dmdt_" + fcname.Substring(fcname.Length - 5, 5) + "_" + lngScale.ToString() + ".lyrx");
                            if (File.Exists(lyrfile2))
                            {
                                // The variant in the "99" subfolder is used only if that file
                                // exists and the class has at least one row with shtFigKbn=99.
                                // Only object IDs are fetched for this count.
                                using (Selection sel = fc.Select(new QueryFilter() { WhereClause = "shtFigKbn=99" }, SelectionType.ObjectID, SelectionOption.OnlyIDs))
                                {
                                    if (sel.GetCount() > 0)
                                    {
                                        lyrfile = lyrfile2;
                                    }
                                }
                            }
                        }
                    }
                }

                FeatureLayer foundLayer = null;
                if (File.Exists(lyrfile))
                {
                    //use layerfile
                    foundLayer = (FeatureLayer)LayerFactory.Instance.CreateLayer(new Uri(lyrfile), group);
                    // The layer file supplies the symbology, its data source is pointed at this
                    // class, and the layer takes the class alias as its name.
                    foundLayer.ReplaceDataSource(fc);
                    foundLayer.SetName(fcdef.GetAliasName());
                }
                else
                {
                    // Without a layer file, the class gets a default layer at the top of the
                    // group. Classes whose names contain "_E7" skip the warning.
                    foundLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(new FeatureLayerCreationParams(fc) { MapMemberPosition = MapMemberPosition.AddToTop }, group);
                    if (!fcname.Contains("_E7"))
                    {
                        ProgressReport(TraceLevel.Warning, Path.GetFileName(lyrfile) + ":定義された図式はありません");
                    }
                }
                layers.Add(foundLayer);

                //図式の存在チェック
                if (File.Exists(lyrfile) && fcdef.FindField("lngScale") < 0)
                {
                    // Each distinct CODE value in the class is checked against the code definition
                    // file. This runs only when a layer file was used and the class is not the
                    // lngScale class.
                    QueryDef qd = new() { Tables = fc.GetName(), SubFields = "DISTINCT CODE" };
                    try
                    {
                        using (RowCursor rc = gdb.Evaluate(qd, false))
                        {
                            while (rc.MoveNext())
                            {
                                using (Row row = rc.Current)
                                {
                                    int i;
                                    // The result column may be named either "CODE" or "DISTINCT
                                    // CODE". If neither name is found, the check stops for this
                                    // class.
                                    i = row.FindField("CODE");
                                    if (i < 0)
                                    {
                                        i = row.FindField("DISTINCT CODE");
                                    }

                                    if (i < 0)
                                    {
                                        break;
                                    }

                                    // The unboxing cast requires the value to be stored as a
                                    // short.
                                    short shtCode = (short)row[i];

                                    string sLayer = fcname.Substring(fcname.Length - 5, 2);
                                    if (fcname.Substring(fcname.Length - 2, 1) == "_")
                                    {
                                        sLayer = fcname.Substring(fcname.Length - 7, 2);
                                    }
                                    // The layer number is the first two digits of the five-digit
                                    // code part, so "15050" gives 15. Because it is compared after
                                    // parsing, "05" matches an id of "5", not "05".
                                    short shtLayer = short.Parse(sLayer);

                                    // The code file is loaded again for every distinct code. A
                                    // missing layer element or a missing code element both give
                                    // the same warning.
                                    XElement doc = XElement.Load(Constants.GetCodeFile());
                                    XElement element1 = null;

                                    XElement layer = doc.Elements("layer").Where(p => p.Attribute("id").Value == shtLayer.ToString()).FirstOrDefault();
                                    if (layer != null)
                                    {
                                        element1 = layer.Elements("code").Where(p => p.Attribute("id").Value == shtCode.ToString()).FirstOrDefault();
                                    }
                                    if (element1 == null)
                                    {
                                        ProgressReport(TraceLevel.Warning, Path.Combine(InputFeatureDataset, fcname) + ":データ項目=" + shtCode.ToString() + " の定義された図式はありません");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception etxp)
                    {
                        // A failure in the code check is reported as an error, and the loop moves
                        // on to the next class.
                        ProgressReport(TraceLevel.Error, Path.Combine(InputFeatureDataset, fcname) + ":コードチェックエラー=" + etxp.Message + Environment.NewLine + etxp.StackTrace);
                    }
                }
            }

            if (layers.Count > 0)
            {
                //レイヤーの範囲にズーム
                MapView mapView = MapView.Active;
                // The active view zooms to the full extent of every layer created, if a view is
                // active.
                mapView?.ZoomTo(layers);
            }
        }

        /// <summary>
        /// 進捗報告
        /// </summary>
        /// <param name="level">警告レベル</param>
        /// <param name="message">進捗メッセージ</param>
        /// <param name="percent">進捗率</param>
        /// <param name="stop">処理のキャンセル</param>
        private void ProgressReport(TraceLevel level, string message, int percent = -1, bool stop = false)
        {
            // The tuple order is level, percent, message, stop. A percent of -1 means no progress
            // value, and stop set to true tells the handler that processing has ended.
            _Progress?.Report(Tuple.Create(level, percent, message, stop));
        }
    }
}
