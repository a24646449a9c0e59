/*
 * Reads one or more XML map files and writes their contents into tables and feature classes of a
 * file geodatabase or a database reached through a connection file. Execute checks the settings.
 * Then, on the queued background task, it parses each file into an XPath document and picks a
 * spatial reference from its 座標系 node, and CacheGeometry fills the point, line and polygon
 * dictionaries keyed by the XML id attributes. For each theme in Constants.FCDefinitions that
 * occurs in the file, an output name is derived, CreateFC makes the dataset once per run, and
 * ConvertMain fills rows from the theme nodes and the cached geometry inside an edit operation.
 * Each file overwrites the navigators, namespace manager, spatial reference and caches held in
 * fields, so the steps for a file must run in that order.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;


namespace OBVOZO.ElraVo.MOJImporter
{
    /// <summary>
    /// An instance is set up through the four properties below before Execute is called; the
    /// per-file state lives in fields, so a second Execute on the same instance would overwrite it.
    /// </summary>
    public class MOJImporter
    {
        #region Properties
        /// <summary>
        /// Paths of the XML files, handled in list order; the index in this list drives the
        /// progress percentage and the merge prefix written into id fields.
        /// </summary>
        public IList<string> InputFiles { get; set; }
        /// <summary>
        /// Output location; an extension of ".sde", compared without regard to letter case, selects
        /// a database connection file, and any other path is opened as a file geodatabase.
        /// </summary>
        public string OutWorkspace { get; set; }
        /// <summary>
        /// Base for output dataset names, checked in Execute for disallowed characters and a
        /// leading digit and required when IsMerge is set. When it is empty, or when several files
        /// are imported without merging, each name starts with "moj" plus the file name instead.
        /// </summary>
        public string OutPfx { get; set; }
        /// <summary>
        /// When true, all files write into the same datasets named from OutPfx, and id values get a
        /// per-file prefix so rows from different files stay apart.
        /// </summary>
        public bool IsMerge { get; set; }
        #endregion

        #region Private Fields
        /// <summary>
        /// Receiver of all messages; each tuple carries level, percent, message text and a stop
        /// flag, and while it is null ProgressReport sends nothing.
        /// </summary>
        private IProgress<Tuple<TraceLevel, int, string, bool>> _Progress;
        /// <summary>
        /// Created for OutWorkspace at the start of each background run and used to obtain the
        /// final name of each output dataset before it is created.
        /// </summary>
        private DatasetChecker _dschecker;
        /// <summary>
        /// Namespace manager with the "ns" and "zmn" prefixes, rebuilt for each file from that
        /// file's name table; every XPath query in this class passes it.
        /// </summary>
        private XmlNamespaceManager _mgr;
        /// <summary>
        /// Spatial reference of the current file, set before CacheGeometry so that the cached
        /// geometries and the datasets created for that file use it.
        /// </summary>
        private SpatialReference _sr;
        #endregion

        #region Public Methods & Functions
        /// <summary>
        /// Polled between files, between themes and between geometry kinds; setting it true from
        /// outside ends those loops early. Execute resets it to false at the start and sets it to
        /// true in its finally block.
        /// </summary>
        public bool IsCancel { get; set; } = false;
        /// <summary>
        /// Running progress percentage shared by Execute, CacheGeometry and ConvertMain; Execute
        /// sets it to the file's base value and the other two add small steps to it.
        /// </summary>
        private double _progval = 0;

        /// <summary>
        /// Geometry caches for the current file, keyed by the XML id attribute of each GM_Point,
        /// GM_Curve, GM_OrientableCurve or GM_Surface. Themes find their shape here through the
        /// idref of their 形状 element, and Dictionary.Add throws on a repeated id.
        /// </summary>
        private Dictionary<string, MapPoint> _bufPnts = new Dictionary<string, MapPoint>();
        /// <summary>
        /// Holds both plain curves and oriented curves under their own ids, so a ring generator can
        /// refer to either kind.
        /// </summary>
        private Dictionary<string, Polyline> _bufLines = new Dictionary<string, Polyline>();
        /// <summary>
        /// Holds only surfaces whose exterior ring had at least three points; a 筆 whose shape id is
        /// absent here gets no row.
        /// </summary>
        private Dictionary<string, Polygon> _bufPolys = new Dictionary<string, Polygon>();

        /// <summary>
        /// Runs the whole import. Because it is async void the caller does not await it and learns
        /// of progress and errors only through the progress reports. A failed check reports an
        /// error with the stop flag and returns before the editing state is touched.
        /// </summary>
        public async void Execute(IProgress<Tuple<TraceLevel, int, string, bool>> progress)
        {
            _Progress = progress;
            this.IsCancel = false;

            //パラメーターの確認表示
            var props = this.GetType().GetProperties();
            // Lists every public property with its current value, IsCancel included, so the log
            // shows the parameters of this run.
            var vals = props.Select(x => x.Name + "=" + x.GetValue(this, null)?.ToString());
            ProgressReport(TraceLevel.Off, string.Join(Environment.NewLine, vals), -1);

            //出力用名称に不正な文字があれば処理を中止
            if (OutPfx.Length > 0)
            {
                // An underscore is accepted even where UtilString.IsKigo reports true; the first
                // other character it flags stops the run.
                for (int i = 0; i < OutPfx.Length; i++)
                {
                    var ch = OutPfx.ToCharArray(i, 1);
                    if (UtilString.IsKigo(OutPfx, i))
                    {
                        if (ch[0] != '_')
                        {
                            ProgressReport(TraceLevel.Error, "「出力データ名」に使用できない文字が含まれています", stop: true);
                            return;
                        }
                    }
                }
                // Only the first character is tested for a digit: "1abc" is rejected, while "a1bc"
                // passes.
                if (int.TryParse(OutPfx.Substring(0, 1), out int val))
                {
                    ProgressReport(TraceLevel.Error, "「出力データ名」の先頭文字に数字が使用されています", stop: true);
                    return;
                }
            }

            //結合出力で接続元が異なるとエラー
            if (IsMerge)
            {
                // Merging puts all files into datasets named from OutPfx, so an empty prefix would
                // leave no shared name.
                if (string.IsNullOrEmpty(OutPfx))
                {
                    ProgressReport(TraceLevel.Error, "「結合して出力」する場合は「出力データ名」が必要です", stop: true);
                    return;
                }

                // Collects CheckSR results file by file and tests after each one, so the run stops
                // at the first conflicting file; CheckSR gives 0 for an arbitrary coordinate
                // system, the zone number for a public zone, and -1 when it cannot tell.
                var intCol = new List<int>();
                for (int i = 0; i < InputFiles.Count; i++)
                {
                    var item = InputFiles[i];
                    intCol.Add(MOJImporter.CheckSR(item));
                    // Two or more files with arbitrary coordinates stop the run; a single such
                    // file passes this test.
                    if (intCol.Where(v => v == 0).Count() > 1)
                    {
                        this.ProgressReport(TraceLevel.Error, "任意座標系のファイルが複数入力されています。[結合して出力] チェックボックスをオフにしてください。", stop: true);
                        return;
                    }
                    // Any difference stops the run: zones 9, 9 and 10 give Max 10 and Min 9, and a
                    // -1 from an unreadable file or a single 0 among zone numbers also differs.
                    if (intCol.Max() != intCol.Min())
                    {
                        this.ProgressReport(TraceLevel.Error, "異なる座標系を持つ複数のファイルが入力されています。 [結合して出力] チェックボックスをオフにするか、同じ座標系のみを持つファイルを入力してください。", stop: true);
                        return;
                    }
                }
            }

            //編集が無効なら先に有効にしておき、終了後に元に戻す
            var wasEditingEnabled = Project.Current.IsEditingEnabled;
            // Editing is turned on only if it was off, and the flag kept here makes Execute save
            // and turn it off again after the background work.
            if (!wasEditingEnabled)
            {
                await Project.Current.SetIsEditingEnabledAsync(true);
            }

            //変換処理をバックグラウンドで実行
            await QueuedTask.Run(() =>
            {
                // Definitions are loaded once and kept for later runs; the order of their keys
                // sets the order in which themes are written for each file.
                if (Constants.FCDefinitions.Count == 0)
                {
                    Constants.LoadFCDefinitions();
                }

                DateTime priorTime = DateTime.Now;
                ProgressReport(TraceLevel.Info, "開始時間:" + priorTime.ToString());

                // The checker is made inside the background task, so the dataset lookups behind it
                // run on the queued thread.
                _dschecker = new DatasetChecker(this.OutWorkspace);

                // Any exception from parsing or creating datasets ends the run with an error
                // report, and the finally block still clears the caches and logs the end time.
                try
                {
                    List<string> fcnameList = new List<string>();
                    for (int idxList = 0; idxList < InputFiles.Count; idxList++)
                    {
                        var file = InputFiles[idxList];

                        if (IsCancel) { break; }

                        // Each file takes an equal slice of 100 divided by the file count plus
                        // one; with 3 files they start at 25, 50 and 75, and caching and
                        // conversion add small steps to that.
                        _progval = (double)100 / (InputFiles.Count + 1) * (idxList + 1);
                        ProgressReport(TraceLevel.Info, file + " を処理しています", (int)_progval);


                        // The reader and document hold only the current file; the navigators taken
                        // from them stay in fields until the next file replaces them.
                        using (XmlReader reader = XmlReader.Create(file))
                        {
                            XPathDocument xpdoc = new XPathDocument(reader);

                            // The manager shares the reader's name table, so the prefixes resolve
                            // against the names of this document.
                            _mgr = new XmlNamespaceManager(reader.NameTable);
                            _mgr.AddNamespace("ns", Constants.colNameSpace["ns"]);
                            _mgr.AddNamespace("zmn", Constants.colNameSpace["zmn"]);

                            // _ndMap, _ndRoot and _ndSpa must be set here before CacheGeometry and
                            // ConvertMain, which read these fields instead of taking parameters.
                            _ndMap = xpdoc.CreateNavigator();
                            _ndMap = _ndMap.SelectSingleNodeFast("ns:地図", _mgr); //地図
                            _ndRoot = _ndMap.SelectSingleNodeFast("ns:主題属性", _mgr); //地図/主題属性
                            _ndSpa = _ndMap.SelectSingleNodeFast("ns:空間属性", _mgr); //地図/空間属性

                            // Reset for each file so that the previous file's reference is not
                            // carried over.
                            _sr = null;
                            var nodesys = _ndMap.SelectSingleNodeFast("ns:座標系", _mgr);
                            if (nodesys != null)
                            {
                                //座標系は「準拠する測地系」（JGD2000等）も含まれるので、
                                //正規表現で系番号を取り出す

                                //座標系の値例：公共座標1系、公共座標2系、（公共座標と準拠する測地系JGD2000に位置付けられた）任意座標系
                                var regsys = new Regex("公共座標(?<no>.*?)系");
                                // For 公共座標9系 the capture is "9" and the reference becomes
                                // Constants.wkid_JGD2000_Japan_Zone_1 + 8, so zone n maps to the
                                // zone 1 code plus n - 1; a capture that does not parse as an
                                // integer leaves _sr null.
                                var mt = regsys.Match(nodesys.Value);
                                if (mt.Success && mt.Groups.Count > 0) //マッチのGroupは１つ以上になる
                                {
                                    var mtval = mt.Groups["no"].Value; //任意座標系の場合は空文字になる

                                    int no = 0;
                                    if (int.TryParse(mtval, out no))
                                    {
                                        _sr = SpatialReferenceBuilder.CreateSpatialReference(Constants.wkid_JGD2000_Japan_Zone_1 + no - 1);
                                    }
                                }
                            }
                            // Files with no usable zone, including those without a 座標系 node, get
                            // the reference built from -1.
                            if (_sr is null)
                            {
                                _sr = SpatialReferenceBuilder.CreateSpatialReference(-1);
                            }

                            // When present, this value is appended to every dataset name made from
                            // this file.
                            var nodeType = _ndMap.SelectSingleNodeFast("ns:図郭/ns:地図種類", _mgr);
                            var mapType = nodeType != null ? nodeType.Value : null;

                            //イテレーターのMoveNextが絡むと空間属性が見つからなくなるので処理しない
                            //ここでポイントデータを全件バッファしておく
                            CacheGeometry();

                            // A theme is handled only if a matching node exists somewhere in the
                            // document; 図郭筆 is tested through the 筆参照 children of 図郭 because it
                            // has no element of its own.
                            foreach (var item in Constants.FCDefinitions.Keys)
                            {
                                if (IsCancel) { break; }

                                var xpathNode = item == "図郭筆" ? "ns:図郭/ns:筆参照" : "//ns:" + item;

                                if (_ndMap.SelectSingleNodeFast(xpathNode, _mgr) != null)
                                {
                                    //処理する主題がある場合だけ、出力空間データを作成する

                                    //出力空白データ名決定  
                                    //出力データ名PFXが入力値であれば、主題名はそれを使用する。
                                    //入力値が空白の場合は、入力元のXMLファイル名を使用する
                                    string fcname = OutPfx;
                                    // The prefix is used only when it is given and either merging
                                    // or importing a single file; without merging, A.xml and B.xml
                                    // give names starting "mojA" and "mojB" even when OutPfx is
                                    // set.
                                    if (string.IsNullOrEmpty(OutPfx) || (!IsMerge && InputFiles.Count > 1))
                                    {
                                        fcname = "moj" + Path.GetFileNameWithoutExtension(file);
                                    }

                                    // For prefix "p" and theme 筆 the name becomes "p_筆", and then
                                    // an underscore and the map type value when there is one.
                                    fcname += "_" + item;

                                    if (!string.IsNullOrEmpty(mapType))//図郭レイヤー名に「図形システム表示名称」があれば使用する 
                                    {
                                        fcname += "_" + mapType;
                                    }
                                    // Removes both ASCII spaces and full-width spaces.
                                    fcname = fcname.Replace(" ", "").Replace("　", ""); //スペース削除

                                    // Each character that UtilString.IsKigo flags is swapped for
                                    // an underscore in place, so the length of the name stays the
                                    // same.
                                    for (int i = 0; i < fcname.Length; i++)
                                    {
                                        if (UtilString.IsKigo(fcname, i))
                                        {
                                            fcname = fcname.Remove(i, 1).Insert(i, "_");
                                        }
                                    }

                                    // A definition whose shape type is GeometryType.Unknown gives
                                    // a table. Any other type gives a feature class, and CreateFC
                                    // and ConvertMain make the same test.
                                    var fcd = Constants.FCDefinitions[item];
                                    if (fcd.ShapeType == GeometryType.Unknown)
                                    {
                                        // The name returned by DatasetChecker.ExistAndRename
                                        // replaces the computed one and is used for both creation
                                        // and conversion.
                                        fcname = _dschecker.ExistAndRename<TableDefinition>(fcname, 2);
                                    }
                                    else
                                    {
                                        fcname = _dschecker.ExistAndRename<FeatureClassDefinition>(fcname, 2);
                                    }

                                    //ファイルが複数あって、かつ && （退避アルゴリズムで）同じ名称に丸められてしまったケースなど
                                    //では、すでに処理済みの名称かどうか確認し、処理済みならスキップする
                                    if (!fcnameList.Exists(x => x == fcname))
                                    {
                                        // When a later file gives a name already in this list, as
                                        // happens with merging, CreateFC is skipped and
                                        // ConvertMain adds that file's rows to the dataset made
                                        // earlier in the run.
                                        fcnameList.Add(fcname); //処理済みリストに登録

                                        CreateFC(fcname, item); //名称は退避されているかもしれない           
                                    }

                                    // A cancel during dataset creation stops before any rows are
                                    // written for this theme.
                                    if (IsCancel) { break; }

                                    //Importと空間演算定義取得
                                    ConvertMain(fcname, item, idxList + 1);
                                }
                            }
                        }
                    } // ファイルごとの繰り返しここまで

                    // Both messages are sent after the file loop; completion reports 100 percent,
                    // and cancelling reports 0 percent with the stop flag.
                    if (IsCancel)
                    {
                        ProgressReport(TraceLevel.Warning, "キャンセルしました", 0, true);
                    }
                    else
                    {
                        ProgressReport(TraceLevel.Info, "完了しました", 100);
                    }
                }
                catch (InvalidOperationException ioex)
                {
                    // Invalid-operation errors also carry the source and the failing method, in
                    // addition to the message and stack trace.
                    ProgressReport(TraceLevel.Error, ioex.Message + Environment.NewLine + ioex.Source + Environment.NewLine + ioex.TargetSite?.ToString() + Environment.NewLine + ioex.StackTrace, stop: true);
                }
                catch (Exception ex)
                {
                    ProgressReport(TraceLevel.Error, ex.Message + ex.StackTrace, stop: true);
                }
                finally
                {
                    // Setting IsCancel to true in finally marks the run as ended. The caches are
                    // cleared here after every theme's edit has run.
                    this.IsCancel = true;

                    // Emptied so that the geometry of the last file is released when the run ends.
                    _bufPolys.Clear();
                    _bufLines.Clear();
                    _bufPnts.Clear();

                    DateTime finDate = DateTime.Now;
                    var span = finDate - priorTime;
                    // The hh format shows only the hours part of the span, so whole days are not
                    // shown.
                    ProgressReport(TraceLevel.Info, "終了時間:" + finDate.ToString() + " （経過時間:" + span.ToString(@"hh\:mm\:ss") + "）");
                }

                return System.Threading.Tasks.Task.CompletedTask;

            }, System.Threading.Tasks.TaskCreationOptions.None); // QueuedTask こっこまで

            // Restores the editing state found at the start, saving pending edits first so they
            // are kept when editing is turned off.
            if (!wasEditingEnabled)
            {
                await Project.Current.SaveEditsAsync();
                await Project.Current.SetIsEditingEnabledAsync(false);
            }
        }

        /// <summary>
        /// Creates the empty output dataset for one theme in OutWorkspace from the definition
        /// stored for that theme: a table, or a feature class in the current file's spatial
        /// reference.
        /// </summary>
        private void CreateFC(string fcname, string dataType)
        {

            //OSパスとGDBパスは同じLiteral Stringでは無いので、それぞれClass構築が必要

            dynamic iwks;
            // Same extension test as in ConvertMain; because the variable is dynamic, the DDLWrap
            // call is bound at run time to the actual connection type.
            if (!Path.GetExtension(this.OutWorkspace).Equals(".sde", StringComparison.OrdinalIgnoreCase))
            {
                iwks = Activator.CreateInstance(typeof(FileGeodatabaseConnectionPath), new Uri(this.OutWorkspace));
            }
            else
            {
                iwks = Activator.CreateInstance(typeof(DatabaseConnectionFile), new Uri(this.OutWorkspace));
            }

            FCInfo fci = Constants.FCDefinitions[dataType];
            if (fci.ShapeType == GeometryType.Unknown)
            {
                ProgressReport(TraceLevel.Info, "テーブルを作成しています:" + fcname);
                DDLWrap.CreateTable(iwks, fcname, fci.TblDef);
            }
            else
            {
                ProgressReport(TraceLevel.Info, "フィーチャクラスを作成しています:" + fcname);
                DDLWrap.CreateFC(iwks, fcname, fci.FcDef, _sr);
            }
        }

        /// <summary>
        /// Fills the three caches for the current file by moving the _ndSpa navigator itself over
        /// its children. The blocks run in a fixed order because later kinds use earlier ones:
        /// curves read points, oriented curves copy curves, and surfaces build rings from lines.
        /// Each block moves to the first child of one name and walks its siblings of that name, and
        /// then MoveToParent puts the navigator back on 空間属性 for the next block; a kind with no
        /// element is skipped.
        /// </summary>
        private void CacheGeometry()
        {
            //イテレーターのMoveNextが絡むと空間属性が見つからなくなるので先にすべて取得する

            _bufPolys.Clear();
            _bufLines.Clear();
            _bufPnts.Clear();

            //2024-4-26 _ndSpa.SelectSingleNode() はども動作がにぶい。_ndSpa.MoveToChild()なら高速
            //フィーチャデータ数が多い場合の速度は　100万件：228sec → 2.4sec
            //                                  test00：0.123 sec → 0.00142 sec

            if (_ndSpa.MoveToChild("GM_Point", Constants.colNameSpace["zmn"]))
            {
                var cntPnts = 0;
                do
                {
                    var id = _ndSpa.GetAttribute("id", string.Empty);

                    MapPoint? pnt = nodeToPoint(_ndSpa);
                    _bufPnts.Add(id, pnt);

                    cntPnts++;

                } while (_ndSpa.MoveToNext("GM_Point", Constants.colNameSpace["zmn"]));
                _ndSpa.MoveToParent();

                // Cancel is checked only between kinds, after the navigator is back on its parent.
                if (IsCancel) { return; }

                // Each kind that is found adds a twelfth of a file slice; with 3 files that is 25
                // / 12, about 2.08 percent.
                _progval += (double)100 / (InputFiles.Count + 1) / 12;
                ProgressReport(TraceLevel.Info, "ポイントデータを取得（ " + cntPnts.ToString() + " 件）", (int)_progval);
            }

            if (_ndSpa.MoveToChild("GM_Curve", Constants.colNameSpace["zmn"]))
            {
                var cntLines = 0;
                do
                {
                    var id = _ndSpa.GetAttribute("id", string.Empty);

                    // A curve with fewer than two points gives null; nodeToPolyline reports it,
                    // and it is left out of the cache and the count.
                    Polyline? objLine = nodeToPolyline(_ndSpa);

                    if (objLine is not null)
                    {
                        _bufLines.Add(id, objLine);

                        cntLines++;
                    }
                } while (_ndSpa.MoveToNext("GM_Curve", Constants.colNameSpace["zmn"]));
                _ndSpa.MoveToParent();

                if (IsCancel) { return; }

                _progval += (double)100 / (InputFiles.Count + 1) / 12;
                ProgressReport(TraceLevel.Info, "ラインデータを取得（ " + cntLines.ToString() + " 件）", (int)_progval);
            }

            if (_ndSpa.MoveToChild("GM_OrientableCurve", Constants.colNameSpace["zmn"]))
            {
                //「曲線の向きづけ」のうち参照しているのが「曲線」の場合は、参照先を再利用する
                var cntLines = 0;
                do
                {
                    var id = _ndSpa.GetAttribute("id", string.Empty);

                    // An orientation of "-" uses the referenced curve with its points reversed;
                    // any other value, or none, keeps their order.
                    var flgInvert = false; //構成点の方向を反転するかどうか
                    var nodeOrientation = _ndSpa.SelectSingleNodeFast("zmn:GM_OrientablePrimitive.orientation", _mgr);
                    if (nodeOrientation != null && nodeOrientation.Value == "-")
                    {
                        flgInvert = true;
                    }

                    var refGMCurve = _ndSpa.SelectSingleNodeFast("zmn:GM_OrientablePrimitive.primitive", _mgr).GetAttribute("idref", string.Empty);

                    // Only curves already in the cache can be reused; an oriented curve whose
                    // target is absent or was rejected is skipped without a message and is not
                    // counted.
                    if (_bufLines.ContainsKey(refGMCurve))
                    {
                        Polyline? objLine = null;
                        if (flgInvert)
                        {
                            //構成点の方向性を変える
                            objLine = PolylineBuilder.CreatePolyline(Enumerable.Reverse(_bufLines[refGMCurve].Copy2DCoordinatesToList()), _sr);
                        }
                        else
                        {
                            // A clone is stored, so the oriented entry is a separate geometry from
                            // the curve it came from.
                            objLine = (Polyline)_bufLines[refGMCurve].Clone();
                        }
                        _bufLines.Add(id, objLine); //再利用

                        cntLines++;
                    }
                } while (_ndSpa.MoveToNext("GM_OrientableCurve", Constants.colNameSpace["zmn"]));
                _ndSpa.MoveToParent();

                if (IsCancel) { return; }

                _progval += (double)100 / (InputFiles.Count + 1) / 12;
                ProgressReport(TraceLevel.Info, "ラインデータを再利用（ " + cntLines.ToString() + " 件）", (int)_progval);
            }

            if (_ndSpa.MoveToChild("GM_Surface", Constants.colNameSpace["zmn"]))
            {
                var cntPolys = 0;
                do
                {
                    var id = _ndSpa.GetAttribute("id", string.Empty);

                    // A surface whose exterior ring has fewer than three points gives null and is
                    // left out.
                    Polygon? objPoly = nodeToPolygon(_ndSpa);
                    if (objPoly is not null)
                    {
                        _bufPolys.Add(id, objPoly);

                        cntPolys++;
                    }
                } while (_ndSpa.MoveToNext("GM_Surface", Constants.colNameSpace["zmn"]));
                _ndSpa.MoveToParent();

                if (IsCancel) { return; }

                _progval += (double)100 / (InputFiles.Count + 1) / 12;
                ProgressReport(TraceLevel.Info, "ポリゴンデータを取得（ " + cntPolys.ToString() + " 件）", (int)_progval);
            }
        }

        /// <summary>
        /// This is async void, so the caller continues to the next theme without awaiting the
        /// save. An exception thrown after the first await is not caught by Execute's
        /// try/catch, so it is reported here.
        /// </summary>
        private async void ConvertMain(string fcname, string dataType, int idxList)
        {
            //ここからメインスレッドではなくバックグラウンド

            //一つの主題処理ごとに、そのフィーチャクラスを編集モードでロック
            //中途で異常があった場合はRollBackして影響範囲を極小化
            //※アノテーションは未対応

            _progval += (double)100 / (InputFiles.Count + 1) / 12;

            // Opens its own geodatabase connection for each theme, chosen by the same .sde test as
            // CreateFC, and disposes it when the method ends; the dataset named fcname must
            // already exist.
            using (var gdb = Activator.CreateInstance(typeof(Geodatabase), 
                new object[] 
                {
                    !Path.GetExtension(this.OutWorkspace).Equals(".sde", StringComparison.OrdinalIgnoreCase) ?
                        new FileGeodatabaseConnectionPath(new Uri(this.OutWorkspace))
                        : new DatabaseConnectionFile(new Uri(this.OutWorkspace))
                }) as Geodatabase)
            {
                FCInfo fci = Constants.FCDefinitions[dataType];

                FeatureClass? fc = null;
                Table? tbl = null;
                FeatureClassDefinition? fcdef = null;
                TableDefinition? tbldef = null;
                // Only one of fc and tbl is opened. Each case in the switch uses either fc with
                // fcdef or tbl with tbldef, so a theme's case must match the shape type in its
                // definition.
                if (fci.ShapeType == GeometryType.Unknown) //Fields.GeometryDef.GeometryType
                {
                    tbl = gdb.OpenDataset<Table>(fcname);
                    tbldef = tbl.GetDefinition();
                }
                else
                {
                    fc = gdb.OpenDataset<FeatureClass>(fcname);
                    fcdef = fc.GetDefinition();
                }

                try
                {
                    // The callback runs when edit.Execute is called below, not here; the rows it
                    // creates belong to one edit operation on the dataset given as the second
                    // argument.
                    EditOperation edit = new EditOperation();
                    edit.Callback((context) =>     //ラムダ式内における代入はできないので以下で処理
                    {
                        XPathNodeIterator ndLst = null;

                        // Point, line and parcel themes read children of 主題属性, 図郭 reads children
                        // of 地図, and the two table themes read nested reference elements; any
                        // other theme name writes nothing.
                        switch (dataType)
                        {
                            case "基準点":
                            case "筆界点":
                                ndLst = _ndRoot.Select("ns:" + dataType, _mgr);
                                ProgressReport(TraceLevel.Info, dataType + "を作成中（ " + ndLst.Count.ToString() + " 件）:" + fcdef.GetAliasName(), (int)_progval);
                                foreach (XPathNavigator item in ndLst)
                                {
                                    using (RowBuffer rowBuf = fc.CreateRowBuffer())
                                    {
                                        // Point themes take their shape straight from _bufPnts by
                                        // the 形状 idref; unlike the line and polygon cases, there
                                        // is no ContainsKey test before the lookup.
                                        var refGeoId = item.SelectSingleNodeFast("ns:形状/@idref", _mgr).Value;
                                        rowBuf[fcdef.GetShapeField()] = _bufPnts[refGeoId];

                                        if (dataType == "筆界点")
                                        {
                                            // With merging, the file number passed in is at least
                                            // 1, so the first file gets the prefix "1_", the
                                            // second "2_", and so on; without merging no prefix is
                                            // added.
                                            item.SetNodeRow("ns:点番名", _mgr, rowBuf, fieldname: "PointId", prefix: IsMerge && idxList > 0 ? idxList.ToString() + "_" : "");
                                            item.SetNodeRow("ns:境界標種別", _mgr, rowBuf, fieldname: "PointType");
                                        }
                                        else
                                        {
                                            item.SetNodeRow("ns:名称", _mgr, rowBuf, fieldname: "PointName");
                                            item.SetNodeRow("ns:基準点種別", _mgr, rowBuf, fieldname: "PointType");
                                            item.SetNodeRow("ns:埋標区分", _mgr, rowBuf, fieldname: "PlaceType");
                                        }

                                        using (Row row = fc.CreateRow(rowBuf))
                                        {
                                            context.Invalidate(row);                          
                                        }
                                    }
                                }
                                break;
                            case "行政界線":
                            case "仮行政界線":
                            case "筆界線":
                                ndLst = _ndRoot.Select("ns:" + dataType, _mgr);
                                ProgressReport(TraceLevel.Info, dataType + "を作成中（ " + ndLst.Count.ToString() + " 件）:" + fcdef.GetAliasName(), (int)_progval);
                                foreach (XPathNavigator item in ndLst)
                                {
                                    var refGeoId = item.SelectSingleNodeFast("ns:形状/@idref", _mgr).Value;
                                    // Lines rejected in CacheGeometry are not in the cache, so
                                    // their theme rows are skipped instead of being written
                                    // without a shape.
                                    if (_bufLines.ContainsKey(refGeoId))
                                    {
                                        using (RowBuffer rowBuf = fc.CreateRowBuffer())
                                        {
                                            rowBuf[fcdef.GetShapeField()] = _bufLines[refGeoId];

                                            item.SetNodeRow("ns:線種別", _mgr, rowBuf, fieldname: "LineType");

                                            using (Row row = fc.CreateRow(rowBuf))
                                            {
                                                context.Invalidate(row);
                                            }
                                        }
                                    }
                                }
                                break;
                            case "図郭":
                                ndLst = _ndMap.Select("ns:" + dataType, _mgr);
                                ProgressReport(TraceLevel.Info, dataType + "を作成中（ " + ndLst.Count.ToString() + " 件）:" + fcdef.GetAliasName(), (int)_progval);
                                foreach (XPathNavigator item in ndLst)
                                {
                                    using (RowBuffer rowBuf = fc.CreateRowBuffer())
                                    {
                                        var objSeq = new List<MapPoint>();
                                        // The corners go lower left, upper left, upper right,
                                        // lower right, tracing the sheet outline in order;
                                        // getNodeAsPoint gives null for a corner that is absent or
                                        // not numeric.
                                        objSeq.Add(getNodeAsPoint(item, "ns:左下座標", _mgr));
                                        objSeq.Add(getNodeAsPoint(item, "ns:左上座標", _mgr));
                                        objSeq.Add(getNodeAsPoint(item, "ns:右上座標", _mgr));
                                        objSeq.Add(getNodeAsPoint(item, "ns:右下座標", _mgr));
                                        var plg = PolygonBuilder.CreatePolygon(objSeq, _sr);

                                        rowBuf[fcdef.GetShapeField()] = plg;

                                        item.SetNodeRow("ns:地図番号", _mgr, rowBuf, fieldname: "MapId", prefix: IsMerge && idxList > 0 ? idxList.ToString() + "_" : "");
                                        
                                        item.SetNodeRow("ns:縮尺分母", _mgr, rowBuf, fieldname: "Scale");
                                        item.SetNodeRow("ns:方位不明フラグ", _mgr, rowBuf, fieldname: "DirectionFlag");
                                        item.SetNodeRow("ns:地図種類", _mgr, rowBuf, fieldname: "MapType");
                                        item.SetNodeRow("ns:地図分類", _mgr, rowBuf, fieldname: "MapClass");
                                        item.SetNodeRow("ns:地図材質", _mgr, rowBuf, fieldname: "Material");

                                        // Dates are written as year, year/month or year/month/day,
                                        // depending on which parts exist, and as null when there
                                        // is no year.
                                        Xml2Gdb.SetRow(getNodeAsDateString(item, "ns:地図作成年月日", _mgr), rowBuf, rowBuf.FindField("CreateDate"));
                                        Xml2Gdb.SetRow(getNodeAsDateString(item, "ns:備付地図年月日", _mgr), rowBuf, rowBuf.FindField("PublicationDate"));

                                        // Each 分割図葉 adds its 調査年月 and then its 測図年月, so two sheets
                                        // give four comma-joined entries that alternate between
                                        // the two kinds.
                                        var ndTsys = item.Select("ns:分割図葉", _mgr);
                                        var tSys = new List<string>();
                                        foreach (XPathNavigator ndHst in ndTsys)
                                        {
                                            tSys.Add(getNodeAsDateString(ndHst, "ns:調査年月", _mgr));
                                            tSys.Add(getNodeAsDateString(ndHst, "ns:測図年月", _mgr));
                                        }
                                        if (tSys.Count > 0)
                                        {
                                            //スキーマの変更不可なので、フィールド長(return length of the field)と値の長さの調節
                                            var hleng = rowBuf.FindField("History");
                                            var fldHeng = rowBuf.GetFields()[hleng].Length;

                                            var val = string.Join(",", tSys.ToArray());
                                            // A value longer than the field is cut to the field
                                            // length: with length 10, "2001/4,2002/5" becomes
                                            // "2001/4,200".
                                            if (val.Length > fldHeng)
                                            {
                                                val = val.Remove(fldHeng);
                                            }

                                            Xml2Gdb.SetRow(val, rowBuf, hleng);
                                        }

                                        using (Row row = fc.CreateRow(rowBuf))
                                        {
                                            context.Invalidate(row);
                                        }
                                    }
                                }
                                break;
                            case "図郭筆":
                                // Writes one row for each 筆参照 under each 図郭, linking the sheet
                                // number to the referenced parcel id; both values get the same
                                // merge prefix, so the link still holds after merging.
                                ndLst = _ndMap.Select("ns:図郭", _mgr);
                                ProgressReport(TraceLevel.Info, dataType + "を作成中（ " + ndLst.Count.ToString() + " 件）:" + tbldef.GetAliasName(), (int)_progval);
                                foreach (XPathNavigator mapSheet in ndLst)
                                {
                                    var ndLst2 = mapSheet.Select("ns:筆参照", _mgr);
                                    foreach (XPathNavigator parcelRef in ndLst2)
                                    {
                                        using (RowBuffer rowBuf = tbl.CreateRowBuffer())
                                        {
                                            mapSheet.SetNodeRow("ns:地図番号", _mgr, rowBuf, fieldname: "MapRefId", prefix: IsMerge && idxList > 0 ? idxList.ToString() + "_" : "");
                                            parcelRef.SetAttributeRow("idref", rowBuf, fieldname: "BoundaryRefId", prefix: IsMerge && idxList > 0 ? idxList.ToString() + "_" : "");

                                            using (Row row = tbl.CreateRow(rowBuf))
                                            {
                                                context.Invalidate(row);
                                            }
                                        }
                                    }
                                }
                                break;
                            case "筆":
                                ndLst = _ndRoot.Select("ns:" + dataType, _mgr);
                                ProgressReport(TraceLevel.Info, dataType + "を作成中（ " + ndLst.Count.ToString() + " 件）:" + fcdef.GetAliasName(), (int)_progval);
                                foreach (XPathNavigator item in ndLst)
                                {
                                    var refGeoId = item.SelectSingleNodeFast("ns:形状/@idref", _mgr).Value;
                                    if (_bufPolys.ContainsKey(refGeoId))
                                    {
                                        //属性編集
                                        using (RowBuffer rowBuf = fc.CreateRowBuffer())
                                        {
                                            rowBuf[fcdef.GetShapeField()] = _bufPolys[refGeoId];

                                            // The parcel id gets the same merge prefix as the
                                            // reference tables, so the BoundaryRefId values in 図郭筆
                                            // and 筆界未定構成筆 rows match BoundaryId here.
                                            item.SetAttributeRow("id", rowBuf, fieldname: "BoundaryId", prefix: IsMerge && idxList > 0 ? idxList.ToString() + "_" : "");
                                            item.SetNodeRow("ns:大字コード", _mgr, rowBuf, fieldname: "SectionCode1");
                                            item.SetNodeRow("ns:丁目コード", _mgr, rowBuf, fieldname: "SectionCode2");
                                            item.SetNodeRow("ns:小字コード", _mgr, rowBuf, fieldname: "SectionCode3");
                                            item.SetNodeRow("ns:予備コード", _mgr, rowBuf, fieldname: "SectionCode4");
                                            item.SetNodeRow("ns:大字名", _mgr, rowBuf, fieldname: "SectionName1");
                                            item.SetNodeRow("ns:丁目名", _mgr, rowBuf, fieldname: "SectionName2");
                                            item.SetNodeRow("ns:小字名", _mgr, rowBuf, fieldname: "SectionName3");
                                            item.SetNodeRow("ns:予備名", _mgr, rowBuf, fieldname: "SectionName4");
                                            item.SetNodeRow("ns:地番", _mgr, rowBuf, fieldname: "LotNumber");
                                            item.SetNodeRow("ns:精度区分", _mgr, rowBuf, fieldname: "PrecisionClass");
                                            item.SetNodeRow("ns:座標値種別", _mgr, rowBuf, fieldname: "ValueType");

                                            // File-level values from 地図 are copied onto each
                                            // parcel row of that file.
                                            _ndMap.SetNodeRow("ns:version", _mgr, rowBuf, fieldname: "Version");
                                            _ndMap.SetNodeRow("ns:地図名", _mgr, rowBuf, fieldname: "MapName");
                                            _ndMap.SetNodeRow("ns:市区町村コード", _mgr, rowBuf, fieldname: "CityCode");
                                            _ndMap.SetNodeRow("ns:市区町村名", _mgr, rowBuf, fieldname: "CityName");

                                            _ndMap.SetNodeRow("ns:座標系", _mgr, rowBuf, fieldname: "Coordinate");
                                            _ndMap.SetNodeRow("ns:測地系判別", _mgr, rowBuf, fieldname: "GeodeticDistinction");
                                            _ndMap.SetNodeRow("ns:変換プログラム", _mgr, rowBuf, fieldname: "ProgramName");
                                            _ndMap.SetNodeRow("ns:変換プログラムバージョン", _mgr, rowBuf, fieldname: "ProgramVersion");
                                            _ndMap.SetNodeRow("ns:変換パラメータバージョン", _mgr, rowBuf, fieldname: "ParameterVersion");

                                            using (Row row = fc.CreateRow(rowBuf))
                                            {
                                                context.Invalidate(row);
                                            }
                                        }
                                    }
                                }
                                break;
                            case "筆界未定構成筆":
                                // Selects only 筆 elements that have at least one 筆界未定構成筆 child,
                                // and writes one row per child with the parent's id and the file's
                                // city values.
                                ndLst = _ndRoot.Select("ns:筆[ns:筆界未定構成筆]", _mgr);
                                ProgressReport(TraceLevel.Info, dataType + "を作成中（ " + ndLst.Count.ToString() + " 件）:" + tbldef.GetAliasName(), (int)_progval);
                                foreach (XPathNavigator parcel in ndLst)
                                {
                                    var ndLst2 = parcel.Select("ns:筆界未定構成筆", _mgr);
                                    foreach (XPathNavigator memberParcel in ndLst2)
                                    {
                                        using (RowBuffer rowBuf = tbl.CreateRowBuffer())
                                        {
                                            parcel.SetAttributeRow("id", rowBuf, fieldname: "BoundaryRefId", prefix: IsMerge && idxList > 0 ? idxList.ToString() + "_" : "");

                                            _ndMap.SetNodeRow("ns:市区町村コード", _mgr, rowBuf, fieldname: "CityCode");
                                            _ndMap.SetNodeRow("ns:市区町村名", _mgr, rowBuf, fieldname: "CityName");

                                            memberParcel.SetNodeRow("ns:大字コード", _mgr, rowBuf, fieldname: "SectionCode1");
                                            memberParcel.SetNodeRow("ns:丁目コード", _mgr, rowBuf, fieldname: "SectionCode2");
                                            memberParcel.SetNodeRow("ns:小字コード", _mgr, rowBuf, fieldname: "SectionCode3");
                                            memberParcel.SetNodeRow("ns:予備コード", _mgr, rowBuf, fieldname: "SectionCode4");
                                            memberParcel.SetNodeRow("ns:大字名", _mgr, rowBuf, fieldname: "SectionName1");
                                            memberParcel.SetNodeRow("ns:丁目名", _mgr, rowBuf, fieldname: "SectionName2");
                                            memberParcel.SetNodeRow("ns:小字名", _mgr, rowBuf, fieldname: "SectionName3");
                                            memberParcel.SetNodeRow("ns:予備名", _mgr, rowBuf, fieldname: "SectionName4");
                                            memberParcel.SetNodeRow("ns:地番", _mgr, rowBuf, fieldname: "LotNumber");

                                            using (Row row = tbl.CreateRow(rowBuf))
                                            {
                                                context.Invalidate(row);
                                            }
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        } // Switch


                    }, (Dataset)(fci.ShapeType == GeometryType.Unknown ? tbl : fc)); //EditOperation edit

                        // EditOperation が　isEditing=true　で動くので、
                        // 先に非同期ルーチン側で編集を開始しておく
                        edit.ShowProgressor = false;

                        // Editing is checked again because the edit operation runs with editing
                        // on; if it was off, it is turned on for this theme only and turned off
                        // after the save.
                        var isEditingEnaled = Project.Current.IsEditingEnabled;
                        if (!isEditingEnaled)
                        {
                            await Project.Current.SetIsEditingEnabledAsync(true);
                        }

                        // A failed Execute throws with the edit's message, so the catch below
                        // reports it and SaveEditsAsync is not reached.
                        if (!edit.Execute()) //エラーがあったらロールバックして終了
                        {
                            throw new Exception(edit.ErrorMessage);
                        }
                        // Edits are saved after each theme, so themes that already finished stay
                        // in the geodatabase if a later one fails.
                        await Project.Current.SaveEditsAsync();

                        if (!isEditingEnaled)
                        {
                            await Project.Current.SetIsEditingEnabledAsync(false);
                        }

                }
                catch (Exception ex)
                {
                    // Reporting an error here does not set IsCancel.
                    ProgressReport(TraceLevel.Error, ex.Message + ex.StackTrace, stop: true);
                }
                finally
                {
                    fc?.Dispose();
                    tbl?.Dispose();
                }

            }
        }

        /// <summary>
        /// Scans only the start of a file for its coordinate system without loading the whole
        /// document. It returns 0 for an arbitrary system and the zone number for text such as
        /// 公共座標9系 (9). It returns -1 when the element is not among the first nodes, its text does
        /// not match, or reading fails.
        /// </summary>
        public static int CheckSR(string uri)
        {
            const string pattern = "公共座標(?<no>.*?)系";

            var reader = new XmlTextReader(uri);
            // With no resolver, external DTDs and entities are not fetched during the scan.
            reader.XmlResolver = null;
            try
            {
                var cnter = 0;
                while (reader.Read())
                {
                    // Because of the post-increment, the 102nd node read returns -1, so 座標系 must
                    // appear near the top of the file.
                    if (cnter++ > 100) { return -1; }

                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("座標系"))
                    {
                        // Moves to the node after the start tag, which is the element's text when
                        // the element holds text directly.
                        reader.Read();

                        // The 任意座標 test comes before the regex, so arbitrary-system text that also
                        // contains 公共座標 still gives 0.
                        if (reader.Value.Contains("任意座標"))
                        {
                            //任意座標系であるときは、空間参照系コードに0を指定する
                            return 0;
                        }

                        var regsys = new Regex(pattern);
                        var mt = regsys.Match(reader.Value);
                        if (mt.Success && mt.Groups.Count > 0) //マッチのGroupは１つ以上になる
                        {
                            var mtval = mt.Groups["no"].Value;

                            int no = 0;
                            if (int.TryParse(mtval, out no))
                            {
                                return no;
                            }
                            else
                            {
                                break; //空間参照系が判定不能
                            }
                        }
                        else
                        {
                            break; //空間参照系が判定不能
                        }
                    }
                }
                return -1; //空間参照系が判定不能
            }
            catch (Exception ex)
            {
                //失敗をしめすあたい返し、処理は継続する
                return -1;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
        #endregion

        /// <summary>
        /// Builds a point from a GM_Point node in the current file's spatial reference, passing the
        /// parsed X as the map Y and the parsed Y as the map X; getNodeAsPoint and
        /// getGM_CurveToPoints swap them the same way.
        /// </summary>
        private MapPoint? nodeToPoint(XPathNavigator gm_point)
        {
            getGM_PointXY(gm_point, out double x, out double y);

            return MapPointBuilder.CreateMapPoint(y, x, this._sr);
        }

        /// <summary>
        /// Reads X and Y from the position of a GM_Point node. A value that does not parse becomes
        /// 0 instead of raising an error, and parsing uses the invariant culture with thousands
        /// separators allowed, so "12,345.6" reads as 12345.6.
        /// </summary>
        private void getGM_PointXY(XPathNavigator gm_point, out double X, out double Y)
        {
            var wkx = gm_point.SelectSingleNodeFast("zmn:GM_Point.position/zmn:DirectPosition/zmn:X", _mgr).Value;
            var wky = gm_point.SelectSingleNodeFast("zmn:GM_Point.position/zmn:DirectPosition/zmn:Y", _mgr).Value;

            double wkpoint;
            if (!double.TryParse(wkx, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out wkpoint)) { wkpoint = 0; }
            double x = wkpoint;

            if (!double.TryParse(wky, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out wkpoint)) { wkpoint = 0; }
            double y = wkpoint;

            X = x;
            Y = y;
        }

        /// <summary>
        /// Returns the curve as a polyline, or null with a warning that names the curve id and,
        /// when a 形状 reference to it is found, the element that owns that reference.
        /// </summary>
        private Polyline? nodeToPolyline(XPathNavigator gm_curve)
        {
            //多角線に対する構成点を得る、gm_curve -> 構成点   
            var pnts = new List<MapPoint>();

            getGM_CurveToPoints(gm_curve, ref pnts);

            if (pnts.Count < 2)
            {
                var uuid = gm_curve.GetAttribute("id", string.Empty);
                var msg = "形状 Curve id=" + uuid;

                // The parent of the matching 形状 is the theme element, so its local name tells
                // which theme used the short curve.
                var ndTheme = _ndRoot.SelectSingleNodeFast("//ns:形状[@idref='" + uuid + "']", _mgr);
                if (ndTheme != null)
                {
                    ndTheme.MoveToParent();
                    msg += " / 主題:" + ndTheme.LocalName;
                }
                ProgressReport(TraceLevel.Warning, "ラインの構成点が不足しています(" + msg + ")");
                return null;
            }

            return PolylineBuilder.CreatePolyline(pnts, _sr);
        }

        /// <summary>
        /// Appends a curve's control points to pntCol, which may already hold points from earlier
        /// curves of the same ring. Points given by reference are tried first, and direct positions
        /// are read only if none of those was added. An orientation of "-" reverses the list before
        /// returning.
        /// </summary>
        private void getGM_CurveToPoints(XPathNavigator gm_curve, ref List<MapPoint> pntCol)
        {
            //方向付き曲線
            var flgInvert = false;
            var nodeOrientation = gm_curve.SelectSingleNodeFast("zmn:GM_OrientablePrimitive.orientation", _mgr);
            if (nodeOrientation != null && nodeOrientation.Value == "-")
            {
                flgInvert = true;
            }

            int ptsSum = 0;

            //GM_Pointを参照しているかどうか
            var ndsPtsIdRef = gm_curve.Select("zmn:GM_Curve.segment/zmn:GM_LineString/zmn:GM_LineString.controlPoint/zmn:GM_PointArray.column/zmn:GM_Position.indirect/zmn:GM_PointRef.point", _mgr);
            if (ndsPtsIdRef is not null)
            {
                foreach (var item in ndsPtsIdRef)
                {
                    var refGMPoint = ((XPathNavigator)item).GetAttribute("idref", string.Empty);

                    // A cached point is added as it is; the test against the previous point below
                    // runs only when the cache entry is null and the point is read again from the
                    // XML.
                    var reqPnt = _bufPnts[refGMPoint];
                    if (reqPnt is null)
                    {
                        var ndRefPoint = _ndSpa.SelectSingleNodeFast("zmn:GM_Point[@id='" + refGMPoint + "']", _mgr);
                        getGM_PointXY(ndRefPoint, out var wx, out var wy);

                        //始点と終点が重なるため、終点の座標値は不要にするため無視する
                        //１つ前の点とXYが一致したらスルーする
                        var upak = pntCol.Count;
                        if (upak > 0)
                        {
                            // After (10, 20), a next point of (10, 20) is dropped, so a joint
                            // shared by two segments appears once.
                            if (pntCol[upak - 1].X == wx && pntCol[upak - 1].Y == wy)
                            {
                                continue;
                            }
                        }

                        reqPnt = MapPointBuilder.CreateMapPoint(wy, wx, this._sr);
                    }

                    pntCol.Add(reqPnt);
                    ptsSum++;
                }

                // When no referenced point was added, the curve is taken to use direct positions,
                // which are handled next.
                if (ptsSum > 0)
                {
                    if (flgInvert)
                    {
                        pntCol.Reverse();
                    }

                    return;
                }
            }

            //筆界点を参照しているかどうか（図郭をまたがる筆界点は、筆界点を参照せずに、戦闘のposition以下に筆界点のように座標値が直接記載されている）
            var ndsPnts = gm_curve.Select("zmn:GM_Curve.segment/zmn:GM_LineString/zmn:GM_LineString.controlPoint/zmn:GM_PointArray.column/zmn:GM_Position.direct", _mgr);
            if (ndsPnts is not null)
            {
                //筆界点を直接指定する場合
                foreach (var item in ndsPnts)
                {
                    // "." makes getNodeAsPoint read the X and Y children of this
                    // GM_Position.direct node itself.
                    var reqPnt = (MapPoint)getNodeAsPoint((XPathNavigator)item, ".", _mgr);

                    //始点と終点が重なるため、終点の座標値は不要にするため無視する
                    //１つ前の点とXYが一致したらスルーする
                    var upak = pntCol.Count;

                    if (upak > 0)
                    {
                        if (pntCol[upak - 1].X == reqPnt.X && pntCol[upak - 1].Y == reqPnt.Y)
                        {
                            continue;
                        }
                    }
                    pntCol.Add(reqPnt);
                }

                if (flgInvert)
                {
                    pntCol.Reverse();
                }

                return;
            }
        }

        /// <summary>
        /// Builds a polygon from a GM_Surface. The exterior ring must have at least three points or
        /// the surface is dropped with a warning, while an interior ring with fewer than three is
        /// skipped with a warning and the others become extra parts. A result that is not simple as
        /// a feature is simplified, and if that leaves it empty the exterior ring alone is used.
        /// </summary>
        private Polygon? nodeToPolygon(XPathNavigator gm_surface)
        {
            List<MapPoint> wkPntCol;

            var xp = "zmn:GM_Surface.patch/zmn:GM_Polygon/zmn:GM_Polygon.boundary/zmn:GM_SurfaceBoundary/";
            var srch = gm_surface.SelectSingleNodeFast(xp + "zmn:GM_SurfaceBoundary.exterior/zmn:GM_Ring", _mgr);
            getGM_RingToRing(srch, out wkPntCol); //外環

            if (wkPntCol.Count < 3)
            {
                var uuid = gm_surface.GetAttribute("id", string.Empty);
                var msg = "形状 Surface id=" + uuid;

                var ndTheme = _ndRoot.SelectSingleNodeFast("//ns:形状[@idref='" + uuid + "']", _mgr);
                if (ndTheme != null)
                {
                    ndTheme.MoveToParent();
                    msg += " / 主題:" + ndTheme.LocalName;
                }

                ProgressReport(TraceLevel.Warning, "ポリゴンの構成点が不足しています(" + msg + ")");

                return null;
            }

            Geometry? geo = null;
            using (PolygonBuilder wrk = new PolygonBuilder(wkPntCol))
            {
                wrk.SpatialReference = _sr;

                var lstInCol = gm_surface.Select(xp + "zmn:GM_SurfaceBoundary.interior/zmn:GM_Ring", _mgr);
                if (lstInCol != null)
                {
                    foreach (XPathNavigator item in lstInCol)
                    {
                        getGM_RingToRing(item, out List<MapPoint>? wkPntCol2); //内環
                        if (wkPntCol2.Count < 3)
                        {
                            var uuid = gm_surface.GetAttribute("id", string.Empty);

                            var msg = "形状 Surface id=" + uuid;

                            var ndTheme = _ndRoot.SelectSingleNodeFast("//ns:形状[@idref='" + uuid + "']", _mgr);
                            if (ndTheme != null)
                            {
                                ndTheme.MoveToParent();
                                msg += " / 主題:" + ndTheme.LocalName;
                            }

                            ProgressReport(TraceLevel.Warning, "ポリゴンの構成点が不足しています(" + msg + ")");

                            continue;
                        }
                        wrk.AddPart(wkPntCol2);
                    }
                }

                // The builder holds the exterior ring as its first part and each accepted interior
                // ring as a further part.
                geo = wrk.ToGeometry();

                //エラーがあるままインポートして、あとで「ジオメトリの修正」をするよりは、事前に修正しておきたい
                if (!GeometryEngine.Instance.IsSimpleAsFeature(geo, false))
                {
                    geo = GeometryEngine.Instance.SimplifyAsFeature(geo, false);

                    if (geo.IsEmpty)
                    {
                        // This path keeps only the exterior ring and drops all interior rings.
                        geo = PolygonBuilder.CreatePolygon(wkPntCol, _sr);
                    }
                }
            }

            return (Polygon?)geo;
        }
        /// <summary>
        /// Joins the generator curves of a GM_Ring, in document order, into one point list,
        /// dropping any point equal to the one before it. Cached lines, reversed oriented curves
        /// included, are used when present, and other ids are read from the GM_Curve node under
        /// _ndSpa. A null ring gives an empty list, which callers treat as too few points.
        /// </summary>
        private void getGM_RingToRing(XPathNavigator? gm_ring, out List<MapPoint> pntCol)
        {
            pntCol = new List<MapPoint>();

            if (gm_ring is null)
            {
                return;
            }

            var wkIDRefs = "";

            foreach (XPathNavigator lineItem in gm_ring.Select("zmn:GM_CompositeCurve.generator", _mgr))
            {
                var refGMCurve = ((XPathNavigator)lineItem).GetAttribute("idref", string.Empty);
                wkIDRefs += string.IsNullOrEmpty(wkIDRefs) ? refGMCurve : "," + refGMCurve;

                // A cached entry with no points is read again from its curve node instead.
                if (_bufLines.ContainsKey(refGMCurve) && _bufLines[refGMCurve].PointCount > 0)
                {
                    var reqLine = _bufLines[refGMCurve];
                    var reqPnts = reqLine.Points;

                    for (int idx = 0; idx < reqPnts.Count; idx++)
                    {
                        var reqPnt = reqPnts[idx];

                        //始点と終点が重なるため、終点の座標値は不要にするため無視する
                        //１つ前の点とXYが一致したらスルーする
                        var upak = pntCol.Count;
                        if (upak > 0)
                        {
                            if (pntCol[upak - 1].X == reqPnt.X && pntCol[upak - 1].Y == reqPnt.Y)
                            {
                                continue;
                            }
                        }
                        pntCol.Add(reqPnt);
                    }
                }
                else
                {
                    var ndRefGMCurve = _ndSpa.SelectSingleNodeFast("zmn:GM_Curve[@id='" + refGMCurve + "']", _mgr);
                    getGM_CurveToPoints(ndRefGMCurve, ref pntCol);
                }

            }
        }

        /// <summary>
        /// Joins the year, month and day children of the named node with "/", stopping at the first
        /// part that is absent; year 2001 and month 4 without a day give "2001/4". Values are not
        /// padded, so month 4 stays "4", and a null head node or a missing year gives null.
        /// </summary>
        private string? getNodeAsDateString(XPathNavigator? nodeHead, string name, XmlNamespaceManager mgr)
        {
            string? retVal = null;

            if (nodeHead is null)
            {
                return null;
            }

            var year = nodeHead.SelectSingleNodeFast(name + "/ns:年", mgr);

            if (year == null)
            {
                return retVal;
            }
            retVal += year.Value;

            var month = nodeHead.SelectSingleNodeFast(name + "/ns:月", mgr);
            if (month == null)
            {
                return retVal;
            }
            retVal += "/" + month.Value;

            var day = nodeHead.SelectSingleNodeFast(name + "/ns:日", mgr);
            if (day == null)
            {
                return retVal;
            }
            retVal += "/" + day.Value;

            return retVal;
        }
        /// <summary>
        /// Reads the X and Y children under the named node and returns null when either is absent
        /// or not a number, where getGM_PointXY would use 0; X again becomes the map Y.
        /// </summary>
        private MapPoint? getNodeAsPoint(XPathNavigator? nodeHead, string name, XmlNamespaceManager mgr)
        {
            if (nodeHead is null)
            {
                return null;
            }

            var node = nodeHead.SelectSingleNodeFast(name + "/zmn:X", mgr);
            if (node == null) { return null; }
            double x = 0;
            if (!double.TryParse(node.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out x)) { return null; }

            node = nodeHead.SelectSingleNodeFast(name + "/zmn:Y", mgr);
            if (node == null) { return null; }
            double y = 0;
            if (!double.TryParse(node.Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out y)) { return null; }

            return MapPointBuilder.CreateMapPoint(y, x, this._sr);
        }

        #region ProgressReport

        /// <summary>
        /// Packs the arguments in the order level, percent, message, stop; percent stays -1 when
        /// the caller gives none.
        /// </summary>
        public void ProgressReport(TraceLevel level, string message, int percent = -1, bool stop = false)
        {
            _Progress?.Report(new Tuple<TraceLevel, int, string, bool>(level, percent, message, stop));
        }

        #endregion

        //XmlReaderを使ったアクセスは件数が多いとあきらかに低速
        private XPathNavigator? _ndMap = null; //地図        

        //nodeVariableCommonに紐付いている子(主題属性と空間属性)
        private XPathNavigator? _ndRoot = null; //地図/主題属性
        /// <summary>
        /// _ndMap points at the 地図 root, _ndRoot at its 主題属性 child holding the theme elements, and
        /// _ndSpa at its 空間属性 child holding the geometry. All three are replaced for each file, and
        /// CacheGeometry moves _ndSpa and must leave it on 空間属性.
        /// </summary>
        private XPathNavigator? _ndSpa = null; //地図/空間属性
    }
}
