/*
 * Imports XML files, given directly or inside zip archives, into a geodatabase. Execute gathers
 * the inputs with chkInputFiles, wraps each one in a KibanXml, gives it a unique output class
 * name, and then calls Import for each file on ArcGIS Pro's queued worker thread. Import sends
 * elevation tags (DEM, DGHM) to AddRaster, which parses a GML grid into a float array and writes
 * it into a raster dataset. Every other tag goes to AddRecords, which turns GML points, lines and
 * polygons into feature class rows. When IsMerge is set, MergeRasterArea must run before any
 * raster import, because it fills _imgExtent, the union extent per class name that AddRaster uses
 * to size the shared raster; all messages flow through ProgressReport to the IProgress given to
 * Execute.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace OBVOZO.ElraVo.KibanImporter
{
    /// <summary>
    /// 機盤インポートを行うクラスです
    /// </summary>
    public class KibanImporter
    {
        /// <summary>
        /// Paths read by chkInputFiles. Only entries ending in .zip or .xml (any case) are used;
        /// every other path is skipped without a message.
        /// </summary>
        public IList<string> InputFiles
        {
            get; set;
        }
        /// <summary>
        /// Geodatabase target. A path ending in ".sde" is opened as a database connection file and
        /// any other path as a file geodatabase; the raw string is also passed to geoprocessing as
        /// the output workspace.
        /// </summary>
        public string OutWorkspace
        {
            get;set;
        }

        /// <summary>
        /// Used only when IsMerge is true, to replace a file's datum when the two differ. "JGD2011"
        /// selects Constants.wkid_JGD2011 and any other value selects Constants.wkid_JGD2000.
        /// </summary>
        public string DatumForMerge
        {
            get; set;
        }

        /// <summary>
        /// Passed to KibanXml. It also switches on extent union (MergeRasterArea), resizing and gap
        /// filling in AddRaster, and the datum override in CreateFC and CreateRD.
        /// </summary>
        public bool IsMerge
        {
            get;set;
        }

        /// <summary>
        /// When true, raster inputs whose class name starts with "DEM5m" are collected into one
        /// shared "DEM5m結合" raster dataset.
        /// </summary>
        public bool IsMergeDEM5m
        {
            get;set;
        }

        /// <summary>
        /// Polled between files in Execute and between rows in AddRecords. Execute resets it to
        /// false at the start and sets it to true in its finally block, so it reads true after
        /// every run.
        /// </summary>
        public bool IsCancel
        {
            get; set;
        }

        /// <summary>
        /// インポート処理を実行する
        /// </summary>
        public async void Execute(IProgress<Tuple<System.Diagnostics.TraceLevel, int, string, bool>> progress)
        {
            // Stored before any ProgressReport call; until this assignment, ProgressReport does
            // nothing.
            _Progress = progress;
            IsCancel = false;

            //パラメータ出力
            var pramList = GetType().GetProperties().Select(x => x.Name + "=" + x.GetValue(this, null)?.ToString());
            // Logs every public property, including IsCancel, which is now false. A null value
            // prints as an empty string after "=".
            ProgressReport(System.Diagnostics.TraceLevel.Off, string.Join(Environment.NewLine, pramList));


            // ArcGIS Core data and geometry calls below must run on the queued worker thread, so
            // the whole import, including its error handling, runs inside this lambda.
            await QueuedTask.Run(async () =>
            {
                // The feature class definitions are loaded lazily, only when the shared table is
                // still empty, so later runs reuse them.
                if (Constants.FCDefinitions.Count == 0)
                {
                    Constants.LoadFCDefinitions();
                }

                var startdt = DateTime.Now;
                ProgressReport(System.Diagnostics.TraceLevel.Info,"開始時間:"+ startdt.ToString());

                // A new checker is made for each run against the current OutWorkspace, and it is
                // then used to pick unique class names.
                _dschecker = new DatasetChecker(OutWorkspace);

                try
                {
                    var xmlInfos = new List<KibanXml>();
                    // Each tuple holds (xml path or zip entry name, zip path or empty). An empty
                    // result aborts the run through the outer catch.
                    var inputFiles = chkInputFiles();
                    if (inputFiles == null || inputFiles.Count == 0)
                    {
                        throw new InvalidOperationException("変換可能なデータがありません");
                    }

                    // Records the first non-exempt data type seen, so that later files of another
                    // type can be rejected.
                    DATA_TYPE mixchk = DATA_TYPE.NONE;

                    foreach (var file in inputFiles)
                    {
                        try
                        {
                            // A constructor failure with InvalidOperationException is caught just
                            // below, so one bad file only produces a warning and the loop moves
                            // on.
                            var xmlInfo = new KibanXml(file.Item1, file.Item2, IsMerge, IsMergeDEM5m);

                            //クラス名を更新して既存クラスの存在チェック
                            if (xmlInfo.Tag == "DEM" || xmlInfo.Tag == "DGHM")
                            {
                                // Raster tags are checked against existing raster datasets and all
                                // other tags against feature classes; the returned name replaces
                                // ClassName.
                                xmlInfo.ClassName = _dschecker.ExistAndRename<RasterDatasetDefinition>(xmlInfo.ClassName);
                            }
                            else
                            {
                                xmlInfo.ClassName = _dschecker.ExistAndRename<FeatureClassDefinition>(xmlInfo.ClassName);
                            }

                            // DEM5m files are retargeted to one shared raster. Files whose name
                            // starts with "DEM5m数値地形" go to the front of the list so they are
                            // imported first; under IsMerge, later files then keep their own
                            // values and only fill their -9999 gaps from what is already written.
                            // The rename after insertion still reaches the list, because the list
                            // holds the same object.
                            if (IsMergeDEM5m && xmlInfo.ClassName.StartsWith("DEM5m"))
                            {
                                if (xmlInfo.ClassName.StartsWith("DEM5m数値地形"))
                                {
                                    //数値地形のデータはリストの先頭に追加する
                                    xmlInfos.Insert(0, xmlInfo);
                                }
                                else
                                {
                                    xmlInfos.Add(xmlInfo);
                                }
                                //同データセットにまとめる
                                xmlInfo.ClassName = _dschecker.ExistAndRename<RasterDatasetDefinition>("DEM5m結合");

                            }
                            else
                            {
                                xmlInfos.Add(xmlInfo);
                            }
                        }
                        catch (InvalidOperationException ioe)
                        {
                            // The failed file is left out of xmlInfos, but the mixed-type check
                            // below still runs against whatever entry is now last.
                            ProgressReport(System.Diagnostics.TraceLevel.Warning, ioe.Message);
                        }

                        //混在チェック
                        if (xmlInfos.Count > 0)
                        {
                            // Only the last list entry is checked. Entries of type DKGNI and files
                            // whose path contains "DEM" are exempt; for example, two DEM files
                            // never trip the check.
                            var curType = xmlInfos.Last().DataType;
                            var xmlfil = xmlInfos.Last().XmlFile;
                            if (curType != DATA_TYPE.DKGNI && !xmlfil.Contains("DEM"))
                            {
                                if (mixchk != DATA_TYPE.NONE && mixchk != curType)
                                {
                                    // Thrown outside the per-file try, so it reaches the outer
                                    // catch and stops the whole run instead of skipping one file.
                                    throw new InvalidOperationException("異なる種類の入力データを混在させることはできません：" + mixchk.ToString() + "," + curType.ToString());
                                }
                                mixchk = curType;
                            }
                        }
                    }

                    //DEMの矩形をマージ
                    if (IsMerge)
                    {
                        // Must come before the import loop, because AddRaster reads the unioned
                        // extents on the first write to each raster.
                        MergeRasterArea(xmlInfos);
                    }

                    // Class names already imported in this run. A repeat name means the dataset
                    // already exists, so Import appends to it instead of creating it.
                    var fcs = new List<string>();
                    for (int i = 0; i < xmlInfos.Count; i++)
                    {
                        // Cancellation is seen only between files here; a file that has started
                        // runs on, except for the row check inside AddRecords.
                        if (this.IsCancel) break;

                        var xmlInfo = xmlInfos[i];
                        // With Count + 1 as the divisor, the loop never reports 100. For example,
                        // 3 files report 25, 50 and 75 through integer division, and the
                        // completion message reports 100.
                        ProgressReport(System.Diagnostics.TraceLevel.Info, xmlInfo.InFile + " を処理しています", 100 * (i + 1) / (xmlInfos.Count + 1));
                        await this.Import(xmlInfo, fcs.Contains(xmlInfo.ClassName));
                        fcs.Add(xmlInfo.ClassName);
                    }

                    if (this.IsCancel)
                    {
                        // stop=true tells the receiver the run has ended; the finally block below
                        // still reports the end time.
                        ProgressReport(System.Diagnostics.TraceLevel.Warning, "キャンセルしました", 0, true);
                        return;
                    }

                    ProgressReport(System.Diagnostics.TraceLevel.Info, "完了しました", 100);

                }
                catch (InvalidOperationException ioe)
                {
                    // Expected failures (no input, nested zip, mixed types) report only their
                    // message and stop the run.
                    ProgressReport(System.Diagnostics.TraceLevel.Error, ioe.Message, -1, true);
                }
                catch (Exception e)
                {
                    // Any other failure reports source, target site and stack trace as well, to
                    // help diagnosis.
                    ProgressReport(System.Diagnostics.TraceLevel.Error, e.Message + Environment.NewLine + e.Source + Environment.NewLine + e.TargetSite + Environment.NewLine + e.StackTrace, -1, true);
                }
                finally
                {
                    // Set on every exit path, including errors and cancellation.
                    IsCancel = true;

                    DateTime enddt = DateTime.Now;
                    TimeSpan ts = enddt - startdt;
                    ProgressReport(System.Diagnostics.TraceLevel.Info, "終了時間:" + enddt.ToString() + " （経過時間:" + ts.ToString(@"hh\:mm\:ss") + "）", -1);
                }
            });

        }

        /// <summary>
        /// Expands InputFiles into (name, zip) tuples. A zip contributes one tuple for each .xml
        /// entry, using the entry's full name, and a plain .xml contributes itself with an empty
        /// zip part.
        /// </summary>
        private List<Tuple<string, string>> chkInputFiles()
        {
            var files = new List<Tuple<string, string>>();

            //inputFiles内のzip、xmlファイルを抽出
            foreach (var infile in this.InputFiles)
            {
                if (System.IO.Path.GetExtension(infile).Equals(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    //zipファイルにzipが含まれていた場合はエラー
                    using ZipArchive archive = ZipFile.OpenRead(infile);
                    // Any .zip entry inside an archive throws; since the throw comes from
                    // Execute's try, the whole run stops, not just this archive.
                    var zipf = archive.Entries.Where(v => v.FullName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)).ToList();
                    if (zipf != null && zipf.Count() > 0)
                    {
                        throw new InvalidOperationException("圧縮ファイル内の圧縮ファイル " + infile + " は処理できません");
                    }

                    //zip内のxmlファイルを取得
                    var xmlf = archive.Entries.Where(v => v.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)).ToList();
                    // An archive with no .xml entries is skipped without a message.
                    if (xmlf == null || xmlf.Count() == 0)
                    {
                        continue;
                    }
                    xmlf.ForEach(v =>
                    {
                        // Item1 is the entry name inside the archive, and Item2 is the archive
                        // path that Import later reopens to read it.
                        files.Add(Tuple.Create(v.FullName, infile));
                    });
                }
                else if (System.IO.Path.GetExtension(infile).Equals(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    // The empty second element marks a file read directly from disk.
                    files.Add(Tuple.Create(infile, ""));
                }
            }
            // Entries whose file name (not directory) starts with "fmdid" are dropped; the test is
            // case-sensitive.
            return files.Where(v => !System.IO.Path.GetFileName(v.Item1).StartsWith("fmdid")).ToList(); ;
        }

        /// <summary>
        /// インポート
        /// </summary>
        private async Task Import(KibanXml xmlInfo, bool hasDS)
        {
            // Routes by tag prefix: names starting with DEM or DGHM go to the raster path, and
            // everything else goes to features.
            var tag = xmlInfo.Tag;
            if (tag.StartsWith("DEM") || tag.StartsWith("DGHM"))
            {
                if (string.IsNullOrEmpty(xmlInfo.Zip))
                {
                    await AddRaster(xmlInfo.XmlFile, xmlInfo, hasDS);
                }
                else
                {
                    // The archive stays open until AddRaster finishes, because the entry stream
                    // passed to it reads from this archive.
                    using (var archive = ZipFile.OpenRead(xmlInfo.Zip))
                    {
                        var f = archive.GetEntry(xmlInfo.XmlFile);
                        await AddRaster(f.Open(), xmlInfo, hasDS);
                    }
                }
            }
            else
            {
                // Only the first file for a class name creates the feature class; later files add
                // records to it.
                if (!hasDS)
                {
                    CreateFC(xmlInfo);
                }

                ProgressReport(System.Diagnostics.TraceLevel.Info, "レコードを追加しています");
                if (string.IsNullOrEmpty(xmlInfo.Zip))
                {
                    await AddRecords(xmlInfo.XmlFile, xmlInfo);
                }
                else
                {
                    using (var archive = ZipFile.OpenRead(xmlInfo.Zip))
                    {
                        var f = archive.GetEntry(xmlInfo.XmlFile);
                        await AddRecords(f.Open(), xmlInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 統合処理用の取込エリアを取得
        /// </summary>
        private void MergeRasterArea(List<KibanXml> xmlInfos)
        {
            // Rebuilt on each call, so extents never carry over between runs.
            _imgExtent = new Dictionary<string, Envelope>();

            // Only raster-tagged inputs are measured, each from its own GML lower and upper
            // corners.
            xmlInfos.Where(x => { return x.Tag.StartsWith("DEM") || x.Tag.StartsWith("DGHM"); }).ToList().ForEach(xmlInfo =>
                {
                    Envelope extent;
                    if (string.IsNullOrEmpty(xmlInfo.Zip))
                    {
                        GetRasterArea(xmlInfo.XmlFile, xmlInfo, out extent);
                    }
                    else
                    {
                        using (var archive = ZipFile.OpenRead(xmlInfo.Zip))
                        {
                            var f = archive.GetEntry(xmlInfo.XmlFile);
                            GetRasterArea(f.Open(), xmlInfo, out extent);
                        }
                    }

                    // Inputs sharing a class name (for example, all files merged into "DEM5m結合")
                    // grow one envelope; two adjacent tiles give their combined bounding box.
                    if (_imgExtent.ContainsKey(xmlInfo.ClassName))
                    {
                        _imgExtent[xmlInfo.ClassName] = extent.Union(_imgExtent[xmlInfo.ClassName]);
                    }
                    else
                    {
                        _imgExtent.Add(xmlInfo.ClassName, extent);
                    }
                });
        }

        /// <summary>
        /// Reads only the corner coordinates of the first matching tag node and returns their
        /// envelope; extent stays null if the tag is absent.
        /// </summary>
        private void GetRasterArea<T>(T src, KibanXml xmlInfo, out Envelope extent)
        {
            extent = null;
            // The dynamic cast picks the XmlReader.Create overload at run time: a string path for
            // files on disk, or a Stream for zip entries.
            using (XmlReader reader = XmlReader.Create((dynamic)src))
            {
                XmlDocument document = new XmlDocument();
                document.Load(reader);

                //名前空間を自分で設定
                XmlNamespaceManager manager = new XmlNamespaceManager(document.NameTable);
                // The root's default namespace is mapped to the prefix "ns", because XPath cannot
                // address default-namespace elements without a prefix.
                manager.AddNamespace("ns", GetNamespace(document, "xmlns"));
                manager.AddNamespace("gml", GetNamespace(document, "xmlns:gml"));

                //1ファイル中にメッシュは1つしかない前提
                XmlNodeList root = document.SelectNodes("/ns:Dataset/ns:" + xmlInfo.Tag, manager);
                if (root == null || root.Count == 0)
                {
                    ProgressReport(System.Diagnostics.TraceLevel.Error,"ファイル内に" + xmlInfo.Tag + "データが存在しません");
                    return;
                }

                XmlNode demNode = root[0];

                // The leading "//" searches the whole document, not only demNode, and returns the
                // first match.
                XmlNode corner = demNode.SelectSingleNode("//gml:lowerCorner", manager);
                MapPoint sw = LonLatStringToMapPoint(corner.InnerText);

                corner = demNode.SelectSingleNode("//gml:upperCorner", manager);
                MapPoint ne = LonLatStringToMapPoint(corner.InnerText);

                extent = EnvelopeBuilder.CreateEnvelope(sw, ne);
            }
        }

        /// <summary>
        /// ラスターデータセット用AddRows
        /// </summary>
        private async Task AddRaster<T>(T src, KibanXml xmlInfo, bool hasDS)
        {

            // Parses the GML coverage into a float grid, creates the raster dataset if needed, and
            // writes the grid at this file's position in it. Under IsMerge, the raster is sized to
            // the unioned extent and gaps are filled from earlier writes.
            using (XmlReader reader = XmlReader.Create((dynamic)src))
            {
                XmlDocument document = new XmlDocument();
                document.Load(reader);

                //名前空間を自分で設定
                XmlNamespaceManager manager = new XmlNamespaceManager(document.NameTable);
                manager.AddNamespace("ns", GetNamespace(document, "xmlns"));
                manager.AddNamespace("gml", GetNamespace(document, "xmlns:gml"));

                //1ファイル中にメッシュは1つしかない前提
                XmlNodeList root = document.SelectNodes("/ns:Dataset/ns:" + xmlInfo.Tag, manager);
                if (root == null || root.Count == 0)
                {
                    ProgressReport(System.Diagnostics.TraceLevel.Error,"ファイル内に" + xmlInfo.Tag + "データが存在しません");
                    return;
                }

                XmlNode demNode = root[0];

                XmlNode corner = demNode.SelectSingleNode("//gml:lowerCorner", manager);
                MapPoint sw = LonLatStringToMapPoint(corner.InnerText);

                corner = demNode.SelectSingleNode("//gml:upperCorner", manager);
                MapPoint ne = LonLatStringToMapPoint(corner.InnerText);

                XmlNode highNode = demNode.SelectSingleNode("//gml:high", manager);
                // gml:high holds the highest grid indices, so the size is one more. For example,
                // "224 149" gives a grid 225 wide and 150 high.
                MapPoint high = XYStringToMapPoint(highNode.InnerText);
                var szx = (int)high.X + 1;
                var szy = (int)high.Y + 1;

                // Cell size is extent span divided by cell count. For example, a width of 0.1 over
                // 100 columns gives 0.001 per cell.
                var cellx = Math.Abs((ne.X - sw.X) / szx);
                var celly = Math.Abs((ne.Y - sw.Y) / szy);

                XmlNode startPointNode = demNode.SelectSingleNode("//gml:startPoint", manager);
                MapPoint startPoint = XYStringToMapPoint(startPointNode.InnerText);

                // The grid position of the first tuple; values before it stay -9999.
                var idx = (int)startPoint.X;
                var idy = (int)startPoint.Y;

                float[,] pixels = new float[szx, szy];
                //rasterの値が設定されないところを-9999で初期化
                for (int ix = 0; ix < szx; ix++)
                {
                    for (int iy = 0; iy < szy; iy++)
                    {
                        // -9999 marks cells with no value; it later becomes the raster's NoData
                        // value and clears the matching mask bits.
                        pixels[ix, iy] = -9999;
                    }
                }

                XmlNode tupleListNode = demNode.SelectSingleNode("//gml:DataBlock/gml:tupleList", manager);

                //XMLに入っている値に欠損がある場合があるので、最終列まで到達した際は、次の列の順に取得する
                string[] posvalue = tupleListNode.InnerText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // Each line is "type,value" and only the value is used. Cells fill in row-major
                // order, starting at startPoint.
                foreach (var poslist in posvalue)
                {
                    var posval = poslist.Split(',');
                    // Wraps to the next row after the last column. For example, with a width of
                    // 225, the 226th value from (0,0) lands at (0,1).
                    if (idx > szx - 1)
                    {
                        idx = 0;
                        idy++;
                    }
                    // Extra values beyond the last row are ignored rather than written out of
                    // range.
                    if (idy > szy - 1)
                    {
                        //poslistをループを抜ける前のデータが欠損して不正な場合（dem.xmlを実際に表示して確認）は、
                        //idyがszyを超えてしまいarray.SetValueでエラーになるので、for文を抜ける
                        break;
                    }
                    // A line with fewer than two fields leaves its cell at -9999, but it still
                    // takes up one position.
                    if (posval.Length >= 2)
                    {
                        pixels[idx, idy] = float.Parse(posval[1]);
                    }
                    idx++;
                }

                //データセット作成
                if (!hasDS)
                {
                    //ラスターデータセット作成
                    await CreateRD(xmlInfo, cellx);
                }

                // The dynamic cast lets the runtime pick the matching Geodatabase constructor for
                // either connection type.
                using (Geodatabase geodatabase = new Geodatabase(!System.IO.Path.GetExtension(OutWorkspace).Equals(".sde", StringComparison.OrdinalIgnoreCase)
                    ? (dynamic)new FileGeodatabaseConnectionPath(new Uri(OutWorkspace))
                    : new DatabaseConnectionFile(new Uri(OutWorkspace))))
                using (ArcGIS.Core.Data.Raster.RasterDataset rasterDataset = geodatabase.OpenDataset<ArcGIS.Core.Data.Raster.RasterDataset>(xmlInfo.ClassName))
                using (ArcGIS.Core.Data.Raster.Raster raster2 = rasterDataset.CreateFullRaster())
                {
                    Envelope ext = EnvelopeBuilder.CreateEnvelope(sw, ne);

                    int szx_extended = 0;
                    int szy_extended = 0;
                    //画像統合時は大きさを再設定
                    if (IsMerge)
                    {
                        // The merged size is rounded to the nearest cell. For example, a width of
                        // 0.2 with 0.001 cells gives 200 columns.
                        Envelope ext_merge = _imgExtent[xmlInfo.ClassName];
                        szx_extended = (int)(ext_merge.Width / cellx + 0.5);
                        szy_extended = (int)(ext_merge.Height / celly + 0.5);
                        raster2.SetWidth(szx_extended);
                        raster2.SetHeight(szy_extended);
                        raster2.SetExtent(ext_merge);
                    }

                    //いきなり最初のメッシュが来る場合は大きさがデフォルトの1になっているのでここで変更
                    if (!hasDS && !IsMerge)
                    {
                        // Without merging, a newly created dataset is sized to this file alone.
                        // Later files with the same name keep the existing size and extent.
                        raster2.SetWidth(szx);
                        raster2.SetHeight(szy);
                        raster2.SetExtent(ext);
                    }
                    raster2.Refresh();
                    // -9999 is declared NoData to match the initial grid value.
                    raster2.SetNoDataValue(-9999f);

                    PixelBlock pb2 = raster2.CreatePixelBlock(szx, szy);
                    // The pair returned for the centre of this file's upper-left cell is used as
                    // the Read and Write position, so this block lands at its own place inside a
                    // larger merged raster.
                    var tpl = raster2.TaldaFenPixel(ext.XMin + cellx / 2, ext.YMax - celly / 2);
                    if (IsMerge)
                    {
                        //マージ時は全体エリア（空の状態）をまず作成し、それから各データを上書きする
                        PixelBlock block = raster2.CreatePixelBlock(szx, szy);
                        // The area already written is read back, so cells this file lacks can keep
                        // earlier values instead of being blanked.
                        raster2.Read(tpl.Item1, tpl.Item2, block);
                        if (block.HasData())
                        {
                            //空白部分の値を上書きし、int型からfloat型への変換が完了した後、pixels配列にラスタを格納
                            for (int iy = 0; iy < szy; iy++)
                            {
                                for (int ix = 0; ix < szx; ix++)
                                {
                                    // A cell is copied only where this file has no value and the
                                    // existing block's mask value is 1, meaning that cell already
                                    // holds data.
                                    if (pixels[ix, iy] == -9999 && Convert.ToByte(block.GetNoDataMaskValue(0, ix, iy)) == 1)
                                    {
                                        pixels[ix, iy] = (float)block.GetValue(0, ix, iy);
                                    }
                                }
                            }
                        }
                    }

                    pb2.SetPixelData(0, pixels);

                    //マスクデータの作成
                    Array maskData = pb2.GetNoDataMask(0, true);
                    // Builds a packed NoData mask with one bit per cell in row-major order, most
                    // significant bit first, where a set bit means the cell has data. For example,
                    // cell 0 sets bit 0x80 and cell 7 sets bit 0x01 of byte 0.
                    var j = 0;
                    for (int iy = 0; iy < szy; iy++)
                    {
                        for (int ix = 0; ix < szx; ix++)
                        {
                            var i = iy * szx + ix;
                            var r = i % 8;
                            if (r == 0)
                            {
                                j = 0;
                            }
                            if (pixels[ix, iy] != -9999)
                            {
                                j |= 0x80 >> r;
                            }
                            //8ピクセルごとにマスクをセットする
                            if (r == 7)
                            {
                                // Each byte is stored once its eighth cell is done. The call after
                                // the loop stores any remaining partial byte at the last mask
                                // position.
                                maskData.SetValue(Convert.ToByte(j), (i / 8));
                            }
                        }
                    }
                    //端数のマスクをセットする
                    maskData.SetValue(Convert.ToByte(j), (maskData.Length - 1));

                    // マスクをpixelblockにセット
                    pb2.SetNoDataMask(0, maskData);

                    // Writes the pixels and mask at the upper-left position computed above; the
                    // Refresh that follows makes the change visible to later readers.
                    raster2.Write(tpl.Item1, tpl.Item2, pb2);
                    raster2.Refresh();
                }
            }
        }

        /// <summary>
        /// フィーチャクラスを作成
        /// </summary>
        /// <param name="xmlInfo"></param>
        private void CreateFC(KibanXml xmlInfo)
        {
            // Creates the feature class from the definition looked up by data type and tag, in the
            // datum's spatial reference.
            ProgressReport(System.Diagnostics.TraceLevel.Info,"フィーチャクラスを作成しています:" + xmlInfo.ClassName);

            //1フィーチャクラスについて。同データセットに置くフィーチャクラスはあらかじめ重複しないように名前を調整済みとする
            FCInfo fcinfo = Constants.FCDefinitions[xmlInfo.DataType][xmlInfo.Tag];

            // When merging, a file whose datum differs from DatumForMerge is forced into
            // DatumForMerge, with a warning, so all outputs share one reference.
            var dt = xmlInfo.Datum;
            if (IsMerge && DatumForMerge != xmlInfo.Datum)
            {
                dt = DatumForMerge;
                ProgressReport(System.Diagnostics.TraceLevel.Warning,"データの測地系(" + xmlInfo.Datum + ")が指定された測地系(" + DatumForMerge + ")と一致しません");
            }
            var enumera = dt == "JGD2011" ? Constants.wkid_JGD2011 : Constants.wkid_JGD2000;
            SpatialReference sr = ArcGIS.Core.Geometry.SpatialReferenceBuilder.CreateSpatialReference(enumera);

            // Connection type follows the same ".sde" rule as the readers; the null argument and
            // the alias come from how DDLWrap.CreateFC is called here.
            DDLWrap.CreateFC(!System.IO.Path.GetExtension(OutWorkspace).Equals(".sde", StringComparison.OrdinalIgnoreCase)
                ? (dynamic)new FileGeodatabaseConnectionPath(new Uri(OutWorkspace))
                : new DatabaseConnectionFile(new Uri(OutWorkspace)), xmlInfo.ClassName, fcinfo.FcDef, sr, null, fcinfo.AliasName);
        }

        /// <summary>
        /// ラスターデータセットの作成
        /// </summary>
        private async Task CreateRD(KibanXml xmlInfo, double cellsz)
        {
            // Creates an empty raster dataset through geoprocessing, using the cell size computed
            // from the first file written to it.
            ProgressReport(System.Diagnostics.TraceLevel.Info, "ラスターデータセットを作成しています:" + xmlInfo.ClassName);

            var dt = xmlInfo.Datum;
            if (IsMerge && DatumForMerge != xmlInfo.Datum)
            {
                dt = DatumForMerge;
                ProgressReport(System.Diagnostics.TraceLevel.Warning,"データの測地系(" + xmlInfo.Datum + ")が指定された測地系(" + DatumForMerge + ")と一致しません");
            }
            var gp = "CreateRasterDataset_management";
            var enumera = dt == "JGD2011" ? Constants.wkid_JGD2011 : Constants.wkid_JGD2000;
            SpatialReference sr = ArcGIS.Core.Geometry.SpatialReferenceBuilder.CreateSpatialReference(enumera);
            // Arguments in tool order: workspace, name, cell size, pixel type (32-bit float),
            // spatial reference, one band, empty config keyword, and pyramid setting.
            var parameters = Geoprocessing.MakeValueArray(OutWorkspace, xmlInfo.ClassName, cellsz, "32_BIT_FLOAT", sr, 1, "", "PYRAMIDS");
            await ExecuteGP(gp, parameters);
        }

        /// <summary>
        /// ラスターデータセットのピラミッド、統計情報を作る
        /// </summary>
        private async Task CalcRasterStats(List<string> rasterNames)
        {
            // Runs batch statistics and then batch pyramids over the named rasters. Statistics use
            // skip factors of 1, ignore -9999, and both tools skip rasters that already have
            // results.
            ProgressReport(System.Diagnostics.TraceLevel.Info,"ピラミッドと統計情報を計算しています:" + OutWorkspace);

            var gp1 = "BatchCalculateStatistics_management";
            var param1 = Geoprocessing.MakeValueArray(rasterNames.ToArray(), 1, 1, -9999f, "SKIP_EXISTING");
            await ExecuteGP(gp1, param1);

            var gp2 = "BatchBuildPyramids_management";
            // -1 asks for all pyramid levels, with bilinear resampling and default compression.
            var param2 = Geoprocessing.MakeValueArray(rasterNames.ToArray(), -1, "NONE", "BILINEAR", "DEFAULT", 0, "SKIP_EXISTING");
            await ExecuteGP(gp2, param2);
        }

        /// <summary>
        /// フィーチャー用AddRows
        /// </summary>
        private async Task AddRecords<T>(T src, KibanXml xmlInfo)
        {
            // Reads all tag nodes from one XML file and adds one row per node, with geometry and
            // fields, inside a single edit operation.
            var fcinfo = Constants.FCDefinitions[xmlInfo.DataType][xmlInfo.Tag];
            var flddefs = fcinfo.FieldDefs;

            using Geodatabase geodatabase = new Geodatabase(!System.IO.Path.GetExtension(OutWorkspace).Equals(".sde", StringComparison.OrdinalIgnoreCase)
                ? (dynamic)new FileGeodatabaseConnectionPath(new Uri(OutWorkspace))
                : new DatabaseConnectionFile(new Uri(OutWorkspace)));
            using FeatureClass featureclass = geodatabase.OpenDataset<FeatureClass>(xmlInfo.ClassName);
            using XmlReader reader = XmlReader.Create((dynamic)src);
            XmlDocument document = new XmlDocument();
            document.Load(reader);

            //名前空間を自分で設定
            XmlNamespaceManager manager = new XmlNamespaceManager(document.NameTable);
            manager.AddNamespace("ns", GetNamespace(document, "xmlns"));
            manager.AddNamespace("gml", GetNamespace(document, "xmlns:gml"));

            FeatureClassDefinition fcdef = featureclass.GetDefinition();
            var sr = fcdef.GetSpatialReference();
            Dictionary<string, int> fldids = new Dictionary<string, int>();

            foreach (var fld in flddefs)
            {
                var fldidx = fcdef.FindField(fld.Name);
                // FindField returns -1 when the field is absent; index 0 is also treated as absent
                // here. Such fields are logged and never written.
                if (fldidx <= 0)
                {
                    ProgressReport(System.Diagnostics.TraceLevel.Error,"該当フィールドが存在しません：" + fld.Name);
                }
                else
                {
                    fldids.Add(fld.Name, fldidx);
                }
            }
            //編集セッションを開始してデータを追加

            EditOperation edit = new EditOperation();
            //EditOperationクラスオブジェクト生成　
            edit.Callback(context =>
            {
                //FCにレコードを追加
                string strPath = "/ns:Dataset/ns:" + xmlInfo.Tag;
                // One row is created for each matching node.
                XmlNodeList keyNodeList = document.SelectNodes(strPath, manager);
                for (int i = 0; i < keyNodeList.Count; i++)
                {
                    // Each node is copied into its own document, so the relative "ns:Tag/..."
                    // paths below start from that node.
                    XmlDocument docTemp = new XmlDocument();
                    docTemp.LoadXml(keyNodeList[i].OuterXml);
                    Geometry geom = null;
                    switch (fcinfo.ShapeType)
                    {
                        case ArcGIS.Core.Geometry.GeometryType.Point:
                            {
                                // A point's text is "lat lon"; LonLatStringToMapPoint swaps the
                                // order into x=lon, y=lat.
                                XmlNode pos = docTemp.SelectSingleNode("ns:" + xmlInfo.Tag + "/ns:pos", manager);
                                XmlNode posNode = pos.SelectSingleNode("gml:Point/gml:pos", manager);
                                geom = LonLatStringToMapPoint(posNode.InnerText, sr);
                            }
                            break;
                        case ArcGIS.Core.Geometry.GeometryType.Polyline:
                            {
                                // A line comes from one LineStringSegment posList, with one "lat
                                // lon" pair per text line.
                                XmlNode pos = docTemp.SelectSingleNode("ns:" + xmlInfo.Tag + "/ns:loc", manager);
                                XmlNode posList = pos.SelectSingleNode("gml:Curve/gml:segments/gml:LineStringSegment/gml:posList", manager);
                                string[] posvalue = posList.InnerText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                                geom = PolylineBuilder.CreatePolyline(posvalue.Select(v => { return LonLatStringToMapPoint(v, sr); }), sr);
                            }
                            break;
                        case ArcGIS.Core.Geometry.GeometryType.Polygon:
                            {
                                // Reversing the point order flips each ring's winding before it
                                // reaches the builder. The exterior ring comes first, and each
                                // gml:interior ring is then added as another part.
                                XmlNode pos = docTemp.SelectSingleNode("ns:" + xmlInfo.Tag + "/ns:area ", manager);
                                XmlNode patchNode = pos.SelectSingleNode("gml:Surface/gml:patches/gml:PolygonPatch", manager);
                                XmlNode posList = patchNode.SelectSingleNode("gml:exterior/gml:Ring/gml:curveMember/gml:Curve/gml:segments/gml:LineStringSegment/gml:posList", manager);
                                string[] posvalue = posList.InnerText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                                // まずRingデータを取得して、ポリゴンを生成
                                using PolygonBuilder pb = new PolygonBuilder(posvalue.Reverse().Select(v => { return LonLatStringToMapPoint(v, sr); }));
                                // Assigning the spatial reference to the builder keeps it on all
                                // parts added below.
                                pb.SpatialReference = sr;
                                //座標系の定義はマルチパート地物の作成でも必要
                                //ポリゴンにInteriorポリゴンを追加
                                foreach (XmlNode interNode in patchNode.SelectNodes("gml:interior", manager))
                                {
                                    string[] posvalue_in = interNode.SelectSingleNode("gml:Ring/gml:curveMember/gml:Curve/gml:segments/gml:LineStringSegment/gml:posList", manager).InnerText.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                                    pb.AddPart(posvalue_in.Reverse().Select(v => { return LonLatStringToMapPoint(v, sr); }));
                                }

                                // ポリゴンを取得
                                geom = pb.ToGeometry();
                                // Polygons that are not simple as features are simplified, so the
                                // geometry can be stored.
                                if (!GeometryEngine.Instance.IsSimpleAsFeature(geom))
                                {
                                    geom = GeometryEngine.Instance.SimplifyAsFeature(geom);
                                }
                            }
                            break;
                    }

                    using (RowBuffer rowBuffer = featureclass.CreateRowBuffer())
                    {
                        // The geometry goes into the shape field; attribute fields follow.
                        rowBuffer[fcdef.GetShapeField()] = geom;
                        foreach (var fld in flddefs)
                        {
                            var fldname = fld.Name;
                            if (fldids.ContainsKey(fldname))
                            {
                                var idx = fldids[fldname];
                                var fldval = "";
                                // The ID field is filled from the gml:id attribute of the node
                                // itself, not from a child element.
                                if (fldname == "ID")
                                {
                                    fldval = docTemp.DocumentElement.Attributes["gml:id"].Value;
                                }
                                else
                                {
                                    XmlNode node = docTemp.SelectSingleNode("ns:" + xmlInfo.Tag + "/ns:" + fldname, manager);
                                    // A missing child element leaves the field unset instead of
                                    // stopping the row.
                                    if (node == null) continue;
                                    fldval = node.InnerText;
                                    if (fld.Type != FieldType.String)
                                    {
                                        // Non-string fields must parse as a double; values that
                                        // fail are logged and left unset. The text itself, not the
                                        // parsed number, is assigned.
                                        if (!double.TryParse(fldval, out double tmp))
                                        {
                                            ProgressReport(System.Diagnostics.TraceLevel.Error, "フィールド型が一致しません：" + fldname + "=" + fldval);
                                            continue;
                                        }
                                    }
                                    else if (fldval.Length > fld.Length)
                                    {
                                        ProgressReport(System.Diagnostics.TraceLevel.Warning,"データの長さがフィールド長を超えているため切り詰めます：" + fldname + "=" + fldval);
                                        // Over-long strings are cut to the field length. For
                                        // example, a 12-character value in a 10-character field
                                        // keeps its first 10 characters.
                                        fldval = fldval.Substring(0, fld.Length);
                                    }
                                }
                                rowBuffer[idx] = fldval;
                            }
                        }

                        using var row2 = featureclass.CreateRow(rowBuffer);
                        // Invalidate tells the edit context the new row has changed, so it is
                        // refreshed on display.
                        context.Invalidate(row2);
                    }

                    // Stops adding rows after the current one; rows already created stay in the
                    // operation.
                    if (IsCancel) break;
                }
            }, featureclass);

            // No progress dialog is shown; progress goes through ProgressReport instead.
            edit.ShowProgressor = false;
            //編集セッションを保存して終了
            bool isedit = Project.Current.IsEditingEnabled;
            // Editing is switched on only if needed and switched back off afterwards, so the
            // project's original editing state is restored.
            if (!isedit)
            {
                await Project.Current.SetIsEditingEnabledAsync(true);
            }

            //最後だけ保存
            //汚すぎだが・・・
            if (!edit.Execute())
            {
                // A failed operation throws a plain Exception, which Execute's general catch
                // reports with full details.
                throw new Exception(edit.ErrorMessage);
            }
            // Edits are saved once per file, after all of its rows.
            await Project.Current.SaveEditsAsync();

            if (!isedit)
            {
                await Project.Current.SetIsEditingEnabledAsync(false);
            }
        }

        /// <summary>
        /// "緯度 経度"の形式の文字列をMapPointに変換
        /// </summary>
        private MapPoint LonLatStringToMapPoint(string instr, SpatialReference sr = null)
        {
            //単純にspaceで分割
            var values = instr.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            //順序に注意！
            double xvalue = 0;
            // The input is "lat lon": the first token is read into xvalue and the second into
            // yvalue. The return statement swaps them, so "35.5 139.7" becomes X=139.7, Y=35.5. At
            // least two tokens are expected; a parse failure is logged, and the point is still
            // built with whatever values were parsed, which may be zero.
            double yvalue = 0;
            //float型だとうまくパースできないためdouble型管理
            if (!double.TryParse(values[0], out xvalue) || !double.TryParse(values[1], out yvalue))
            {
                ProgressReport(System.Diagnostics.TraceLevel.Error,"XMLパースエラー：" + instr);
            }
            return MapPointBuilder.CreateMapPoint(yvalue, xvalue, sr);
        }

        private MapPoint XYStringToMapPoint(string instr, SpatialReference sr = null)
        {
            //単純にspaceで分割
            var values = instr.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            //順序に注意！
            double xvalue = 0;
            double yvalue = 0;
            // Unlike the lat/lon variant, the order is kept, so "224 149" gives X=224, Y=149; this
            // form is used for grid indices.
            if (!double.TryParse(values[0], out xvalue) || !double.TryParse(values[1], out yvalue))
            {
                ProgressReport(System.Diagnostics.TraceLevel.Error,"XMLパースエラー：" + instr);
            }
            return MapPointBuilder.CreateMapPoint(xvalue, yvalue, sr);
        }
        /// <summary>
        /// Checks only the document's top-level nodes (normally the root element) for the named
        /// attribute and returns the first value found, or null.
        /// </summary>
        private string GetNamespace(XmlDocument doc, string nsname)
        {
            foreach (XmlNode role in doc.ChildNodes)
            {
                if (role.Attributes != null)
                {
                    var attr = role.Attributes[nsname];
                    if (attr != null)
                    {
                        return attr.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// ジオプロセッシングツールの実行
        /// </summary>
        /// <param name="tool">ツール名</param>
        /// <param name="parameters">パラメータのリスト</param>
        /// <param name="environments">環境変数の指定</param>
        private async Task<IGPResult> ExecuteGP(string tool, IEnumerable<string> parameters, IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> environments = null)
        {
            // Tool name, parameters and environments are logged at level Off, as a trace and not
            // as an error.
            ProgressReport(System.Diagnostics.TraceLevel.Off, tool + " " + string.Join(",", parameters));
            if (environments != null)
            {
                ProgressReport(System.Diagnostics.TraceLevel.Off,"Environments " + string.Join(",", environments.Select(v => { return v.Key + ":" + v.Value; })));
            }
            var result = await Geoprocessing.ExecuteToolAsync(tool, parameters, environments);
            // Tool errors are reported but not thrown; the caller gets the result either way.
            if (result.ErrorMessages.Count() > 0)
            {
                ProgressReport(System.Diagnostics.TraceLevel.Error,string.Join(Environment.NewLine, result.ErrorMessages.Select(v => { return v.Text; }).ToArray()));
            }
            return result;
        }

        /// <summary>
        /// The percent value -1 marks messages that carry no progress value, and stop=true marks
        /// the end of a run.
        /// </summary>
        public void ProgressReport(System.Diagnostics.TraceLevel level, string message, int percent = -1, bool stop = false)
        {
            if (_Progress != null)
            {
                _Progress.Report(Tuple.Create(level, percent, message, stop));
            }
        }

        /// <summary>
        /// Set by Execute; stays null until then, so reports made earlier are dropped.
        /// </summary>
        private IProgress<Tuple<System.Diagnostics.TraceLevel, int, string, bool>> _Progress;
        /// <summary>
        /// Decides unique output names for the current run.
        /// </summary>
        private DatasetChecker _dschecker;    //処理開始時に作成する

        /// <summary>
        /// Filled only when IsMerge is true, and read by AddRaster only in that case.
        /// </summary>
        private Dictionary<string,ArcGIS.Core.Geometry.Envelope> _imgExtent;   //DEMデータをマージするためのエリア格納用プロパティ
    }


}
