/*
 * Converts each input file into feature datasets and feature classes in a file or enterprise
 * geodatabase, with one row per record. Execute first checks the output name, then runs on the
 * QueuedTask, where ParseDM reads every file several times. The first pass counts records per file
 * and notes which feature class names need Z. The second creates a feature dataset and any feature
 * class not yet made. The third runs inside an EditOperation callback, where ConvertMain writes
 * rows. ParseDM shares the current record with CreateFC, ConvertMain and GetAliasName through _DM
 * and _DataType, so those three only work when called from the action ParseDM is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;


namespace OBVOZO.ElraVo.DMImporter
{
	/// <summary>
	/// Run settings are public properties that the caller sets before Execute; Execute reads them
	/// all and also writes each property name and value in its first report.
	/// </summary>
	public class DMImporter
	{
		public IList<string> InputFiles { get; set; }
		public string OutWorkspace { get; set; }
		/// <summary>
		/// Checked between files and on every line ParseDM reads; Execute sets it to false at the
		/// start and to true in its final block, so after any run it reads true, cancelled or not.
		/// </summary>
		public bool IsCancel { get; set; }

		public bool IsMerge { get; set; } 
		public string OutPfx { get; set; }
		public string InLang { get; set; }
		public string Datum { get; set; }
		/// <summary>
		/// One-based zone number added as CoordNo - 1 to the zone-1 WKID picked by Datum, which
		/// relies on the zone WKIDs being consecutive.
		/// </summary>
		public int CoordNo { get; set; }
		/// <summary>
		/// When above zero, each E7 annotation gets a white halo of this size; zero or less leaves
		/// the halo unset.
		/// </summary>
		public double MaskSize { get; set; }
		/// <summary>
		/// Report tuple of level, percent, message and stop flag; percent is -1 when a report
		/// carries no progress value.
		/// </summary>
		IProgress<Tuple<TraceLevel, int, string, bool>> _Progress;
		DatasetChecker _dschecker;
		SpatialReference _sr;
		dynamic _con;
		string _fdname;
		/// <summary>
		/// Number of action calls per input file in the first pass, used as the divisor for
		/// per-record progress steps in the later passes.
		/// </summary>
		Dictionary<string, long> _lstRecCnt;
		/// <summary>
		/// Pairs each created feature class name with the feature dataset it was made in; a name is
		/// created once per run, and the edit pass opens only names whose dataset is the current
		/// _fdname.
		/// </summary>
		List<Tuple<string, string>> _lstFC;
		/// <summary>
		/// Running progress percentage, raised per file in Execute and per record inside the
		/// ParseDM actions.
		/// </summary>
		double _progval;

		DM _DM;
		/// <summary>
		/// Type code of the record ParseDM is on, set before each action call; CreateFC,
		/// ConvertMain and GetAliasName read it as "the current record type".
		/// </summary>
		string _DataType; //データ種別

		/// <summary>
		/// Being async void, this returns to the caller at its first await, so the caller learns
		/// how the run ended only through progress reports; reports with stop set mark a run that
		/// ended in error.
		/// </summary>
		public async void Execute(IProgress<Tuple<TraceLevel, int, string, bool>> progress)
		{
			//プログレスバーの表示、処理状況の表示
			_Progress = progress;
			IsCancel = false;
			_DM = new DM(_Progress);
			_DM.InLang = InLang; // Shift-JIS or UTF-8

			// Reflection lists every public property, so adding a property also adds it to this
			// opening log.
			var msg = from x in GetType().GetProperties()
					  select x.Name + "=" + x.GetValue(this, null)?.ToString();
			ProgressReport(TraceLevel.Off, string.Join(Environment.NewLine, msg), -1);

			//基本的なパラメータチェック
			//出力データ名にASCII記号（半角）が混在していないかチェックしています
			if (OutPfx.Length > 0)
			{
				// Each character is tested with IsKigo; the underscore is the one symbol allowed
				// in the output name.
				for (int i = 0; i < OutPfx.Length; i++)
				{
					char[] t = OutPfx.ToCharArray(i, 1);
					if (UtilString.IsKigo(OutPfx, i) && t[0] != '_')
					{
						ProgressReport(TraceLevel.Error, "「出力データ名」に使用できない文字が含まれています", stop: true);
						return;
					}
				}

				int iout;
				// Only the first character is parsed, so "1abc" is rejected while "a1bc" passes.
				if (int.TryParse(OutPfx.Substring(0, 1), out iout))
				{
					ProgressReport(TraceLevel.Error, "「出力データ名」の先頭文字に数字が使用されています", stop: true);
					return;
				}
			}

			// Merged output needs a name because it becomes the single feature dataset name and
			// the prefix of every feature class.
			if (IsMerge && String.IsNullOrEmpty(OutPfx))
			{
				ProgressReport(TraceLevel.Error, "「結合して出力」する場合は「出力データ名」が必要です", stop: true);
				return;
			}

			// All geodatabase and edit calls below must run on the QueuedTask thread.
			await QueuedTask.Run(async () =>
			{
				// Feature class definitions are loaded once and kept for later runs.
				if (Constants.FCDefinitions.Count == 0)
				{
					Constants.LoadFCDefinitions();
				}

				//処理内容記述用に開始時刻
				DateTime startdt = DateTime.Now;
				ProgressReport(TraceLevel.Info, "開始時間:" + startdt.ToString());
				try
				{
					_dschecker = new DatasetChecker(OutWorkspace);

					// Filled by the first pass and read when each feature class is created, so a
					// class gets Z if any record in any file that maps to its name has Z.
					List<string> lstFC3d = new List<string>(); //最終的にdm2,dm3を持っているFCリスト
					_lstRecCnt = new Dictionary<string, long>();

					//DM前処理 (レコード数、Z座標チェック)
					for (int i = 0; i < InputFiles.Count; i++)
					{
						// Cancelling jumps straight to the final report and skips spatial
						// reference, domain and dataset creation.
						if (IsCancel ) { goto fin; }
						var dmFile = InputFiles[i];

						//基本的なレコード情報表示
						_DM.IsVerbose = true;
						_lstRecCnt[dmFile] = 0;
						// First pass: the action only counts and collects names; ParseDM returns
						// false only on cancel, which again jumps to the final report.
						if (!ParseDM(dmFile, (fcname, prefix, ref_scale) =>
						{
							_lstRecCnt[dmFile]++;

							//DM2,DM3有りならFC名を記憶
							if (_DM.HasZ(_DataType))
							{
								if (!lstFC3d.Contains(fcname))
								{
									lstFC3d.Add(fcname);
								}
							}

						}))
						{
							goto fin;
						}
					}

					//座標系作成
					int wkid = (CoordNo - 1) + (Datum == "TOKYO" ? Constants.wkid_Tokyo_Japan_Zone_1 : (Datum == "JGD2011" ? Constants.wkid_JGD2011_Japan_Zone_1 : Constants.wkid_JGD2000_Japan_Zone_1));
					_sr = SpatialReferenceBuilder.CreateSpatialReference(wkid);

					//DBコネクション
					_con = Path.GetExtension(OutWorkspace).Equals(".sde", StringComparison.OrdinalIgnoreCase) ?
						(object)new DatabaseConnectionFile(new Uri(OutWorkspace)) :
						(object)new FileGeodatabaseConnectionPath(new Uri(OutWorkspace));

					//ドメインをセットする
					CreateDomain();
					//作成したフィーチャクラス名と所属するフィーチャデータセット名のリスト
					_lstFC = new List<Tuple<string, string>>();

					for (int i = 0; i < InputFiles.Count; i++)
					{
						if (IsCancel) { break; }

						var dmFile = InputFiles[i];
						// Example with three files: the file steps land at 25, 50 and 75, and each
						// file's record steps in the two later passes add up to another 25.
						_progval = 100d / (InputFiles.Count + 1) * (i + 1);
						ProgressReport(TraceLevel.Info, dmFile + " を処理しています", (int)_progval);

						//フィーチャデータセットを作成
						if (IsMerge)
						{
							// When merging, one feature dataset is made for the first file and
							// every later file writes into it.
							if (i == 0)
							{
								//出力フィーチャデータセット名
								_fdname = _dschecker.ExistAndRename<FeatureDatasetDefinition>(OutPfx);
								CreateFD(_fdname);
							}
						}
						else
						{
							_dschecker = new DatasetChecker(OutWorkspace); //何度も同じ名前を作るのでDatasetCheckerがないとだめ
							// Example: "12 ab.dm" becomes "12ab", then "dm12ab"; any remaining
							// symbol characters become underscores.
							_fdname = Path.GetFileNameWithoutExtension(dmFile).Replace(" ", ""); //同じDMフォルダに同名(拡張子違い)でもOKだがFDでは区別できない
							if (char.IsNumber(_fdname[0]))
							{
								_fdname = "dm" + _fdname;
							}
							_fdname = new string(_fdname.ToCharArray().Select(x => UtilString.IsKigo(x) ? '_' : x).ToArray());
							_fdname = _dschecker.ExistAndRename<FeatureDatasetDefinition>(_fdname);
							CreateFD(_fdname);
						}

						//読み込んで新規のフィーチャクラスを作成
						_DM.IsVerbose = false;
						// Second pass: a feature class is created the first time its name appears,
						// using the record type current at that moment and the Z flag from the
						// first pass.
						if (!ParseDM(dmFile, (fcname, prefix, ref_scale) =>
						{
							int prog1 = (int)_progval;
							// Each record adds 100 / (files + 1) / 2 / record count; with three
							// files and 200 records a step is 0.0625, and a report goes out only
							// when the whole-number percent rises and stays below 100.
							_progval += 100d / (InputFiles.Count + 1) / 2d / _lstRecCnt[dmFile];
							if (((int)_progval > prog1 && (int)_progval < 100))
							{
								ProgressReport(TraceLevel.Info, null, (int)_progval);
							}

							//DMファイルの処理内で新規FCを見つけたら作成
							if (!_lstFC.Exists(x => x.Item1 == fcname))
							{
								//この処理中で作成したFC名のリストに記憶
								_lstFC.Add(Tuple.Create(fcname, _fdname));
								CreateFC(dmFile, fcname, ref_scale, lstFC3d.Contains(fcname));
							}
						}))
						{
							break;
						}
							await Project.Current.SaveEditsAsync();
							using (Geodatabase gdb = new Geodatabase(_con))
							using (FeatureDataset fd = gdb.OpenDataset<FeatureDataset>(_fdname))
							{
								ProgressReport(TraceLevel.Info, "各フィーチャクラスにレコードを追加しています");
							//フィーチャクラス毎にフィーチャクラスオブジェクトを保存、フィーチャクラスオブジェクトのクリアーは編集終了後に行う
							var dicFC = _lstFC.Where(x => x.Item2 == _fdname).ToDictionary(x => x.Item1, x => fd.OpenDataset<FeatureClass>(x.Item1));

							EditOperation edit = new EditOperation();
							// Third pass inside the edit: the lookup dicFC[fcname] needs ParseDM
							// to yield the same names it gave in the second pass, or it throws
							// KeyNotFoundException.
							edit.Callback(context =>
							{
								_DM.IsVerbose = false;
								ParseDM(dmFile, (fcname, prefix, ref_scale) =>
								{
									int prog1 = (int)_progval;
									_progval += 100d / (InputFiles.Count + 1) / 2d / _lstRecCnt[dmFile];
									if (((int)_progval > prog1 && (int)_progval < 100))
									{
										ProgressReport(TraceLevel.Info, null, (int)_progval);
									}

									ConvertMain(gdb, dicFC[fcname], context);
								});
							}, dicFC.Values.ToList()); //編集するフィーチャクラス
							edit.ShowProgressor = false;

							// Editing is switched on only if it was off, and the finally below
							// switches it back off only in that case.
							bool isEditingEnabled = Project.Current.IsEditingEnabled;
							if (!isEditingEnabled)
							{
								await Project.Current.SetIsEditingEnabledAsync(true);
							}
							try
							{
								try
								{
									// A failed edit becomes an exception carrying the operation's
									// error message, which the general catch below reports.
									if (!edit.Execute())
									{
										throw new Exception(edit.ErrorMessage);
									}
								}
								finally
								{
									//フィーチャクラスオブジェクトをクリア
									dicFC.Values.ToList().ForEach(fc => fc.Dispose());
								}

								await Project.Current.SaveEditsAsync();
							}
							finally
							{
								if (!isEditingEnabled)
								{
									await Project.Current.SetIsEditingEnabledAsync(false);
								}
							}
						}
					}

				// Reached after all files, after a break on cancel or failed parse, or by the goto
				// from the first pass.
				fin:
					if (IsCancel)
					{
						ProgressReport(TraceLevel.Warning, "キャンセルしました", 0, true);
					}
					else
					{
						ProgressReport(TraceLevel.Info, "完了しました", 100);
					}

				}
				catch (InvalidOperationException ex)
				{
					ProgressReport(TraceLevel.Error, ex.Message, stop: true);
				}
				catch (Exception ex)
				{
					ProgressReport(TraceLevel.Error, ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.TargetSite + Environment.NewLine + ex.StackTrace, stop: true);
				}
				finally
				{
					// Runs on every exit path; IsCancel is left true and the elapsed time is
					// always reported.
					IsCancel = true;
					DateTime enddt = DateTime.Now;
					ProgressReport(TraceLevel.Info, "終了時間:" + enddt.ToString() + " （経過時間:" + (enddt - startdt).ToString(@"hh\:mm\:ss") + "）");
				}
			});
		}
		/// <summary>
		/// DMファイルを読み込んで、DMタイプ単位でアクションを実行する
		/// </summary>
		/// <param name="dmFile"></param>
		/// <param name="action">第1引数：フィーチャクラス名、第2引数：接頭記号、第3引数：基準縮尺</param>
		bool ParseDM(string dmFile, Action<string, string, long> action)
		{
			// Returns false only when IsCancel is seen mid-file and true after the last line; any
			// exception is rethrown, wrapped with the file name, line position and line text when
			// a line had been read.
			_DM.OpenRead(dmFile);
			try
			{
				// Set after an "M" record; on the next loop turn the file is reopened and lines
				// are skipped until one passes the header checks below.
				bool Ag_idx = false;
				while (_DM.ReadLine())
				{
					if (IsCancel)
					{
						return false;
					}

					if (Ag_idx)
					{
						//アトリビュート索引再スタート
						Ag_idx = false;

						_DM.OpenRead(dmFile);
						while (_DM.ReadLine())
						{
							//アトリビュート索引読み飛ばし
							int i = 0;
							int l = 2;
							// A line stops the skip when its first two bytes match E1 to E7 or
							// equal "H ", and the fields after them, of 2, 2, 2, 4, 4 and 2 bytes,
							// all parse as numbers; the 4-byte field at byte 12 is parsed as long,
							// the rest as short.
							string id = UtilString.SubStringB(_DM.CurrentRead, i, l);
							if (Regex.IsMatch(id, "^E[1-7]") || (id == "H "))
							{
								i += l;
								l = 2;
								short sht;
								if (UtilString.TryParse(UtilString.SubStringB(_DM.CurrentRead, i, l).Trim(), out sht))
								{
									i += l;
									l = 2;
									if (UtilString.TryParse(UtilString.SubStringB(_DM.CurrentRead, i, l).Trim(), out sht))
									{
										i += l;
										l = 2;
										if (UtilString.TryParse(UtilString.SubStringB(_DM.CurrentRead, i, l).Trim(), out sht))
										{
											i += l;
											l = 4;
											if (UtilString.TryParse(UtilString.SubStringB(_DM.CurrentRead, i, l).Trim(), out sht))
											{
												i += l;
												l = 4;
												long lng;
												if (UtilString.TryParse(UtilString.SubStringB(_DM.CurrentRead, i, l).Trim(), out lng))
												{
													i += l;
													l = 2;
													if (UtilString.TryParse(UtilString.SubStringB(_DM.CurrentRead, i, l).Trim(), out sht))
													{
																//ヘッダ以外の全行を打ち切りたい
																break;
													}
												}
											}
										}
									}
								}
							}
						}
					}

					// Type code of the current line, kept in the field so the action and the
					// methods it calls see it.
					_DataType = _DM.ReadDataType();

					// An "M" record is read and then still reaches the action below, with the
					// prefix alone as its feature class name.
					if (_DataType == "M")
					{
						_DM.ReadData(_DataType);
						//管理レコードがあれば、アトリビュート索引再スタート
						Ag_idx = true;
					}

					// Consecutive "H" lines are read in this loop; it ends when a line has another
					// type or when ReadLine(false) returns false.
					while (_DataType == "H")
					{
						//この中で次行を読み込んでる
						if (_DM.ReadData(_DataType) <= 0)
						{
							// ReadData returning zero or less is treated as an unreadable record.
							throw new Exception("DMデータが読み込めません");
						}

						if (!_DM.ReadLine(false))
						{
							break;
						}

						_DataType = _DM.ReadDataType(false);
					}

					// These types get no ReadData call and no action call.
					if (_DataType == "I" || _DataType == "E8" || _DataType == "G" || _DataType == "T")
					{
						continue;
					}

					//データ読み込み
					if (Regex.IsMatch(_DataType, "^E[1-7]"))
					{
						if (_DM.ReadData(_DataType) <= 0)
						{
							throw new Exception("DMデータが読み込めません");
						}
					}

					//図郭識別番号から接頭記号を作る（記号は「_」に置換）
					string prefix = null;
					// Merged output uses OutPfx for every file; otherwise the prefix is "dm" plus
					// the identifier from the last "M" record read.
					if (IsMerge)
					{
						prefix = OutPfx;
					}
					else
					{
						prefix = "dm" + _DM.m_M.strId;
						for (int i = 0; i < prefix.Length; i++)
						{
							if (UtilString.IsKigo(prefix, i))
							{
								// Replaces the single character at i with an underscore, so the
								// length and the loop index stay in step.
								prefix = prefix.Remove(i, 1).Insert(i, "_"); //Mid関数でおきかえるとunicodeで反乱
							}
						}
					}

					//フィーチャクラス名作成
					string fcName = prefix;

					string strLayer = null;
					//管理レコード以外
					if (_DataType != "M")
					{
						var shtLayer = _DM.GetLayerCode(_DataType);
						strLayer = shtLayer.ToString() + "_" + _DataType;

						//オーナーシップ無コードは割当
						var shtOwnership = _DM.GetDataLvl(_DataType);
						if (shtOwnership >= 3)
						{
							shtOwnership -= 2;
							strLayer += "_" + shtOwnership.ToString();
						}
						fcName += "_" + strLayer;
					}

					// Renaming runs for every record, not only the first one with this name.
					fcName = _dschecker.ExistAndRename<FeatureClassDefinition>(fcName);
					// The action receives the scale from the last "M" record read, which CreateFC
					// passes on as the annotation reference scale.
					action(fcName, prefix, _DM.m_M.lngScale);
				}

				return (true);
			}
			catch (Exception ex)
			{
				// The read is closed before the wrapped exception is thrown; the finally below
				// closes it again.
				if (_DM.PosRead > 0)
				{
					string msg = "エラー：" + dmFile + " (" + _DM.PosRead + "行)\n";
					msg += "\"" + _DM.CurrentRead + "\"";
					_DM.CloseRead();
					throw new Exception(msg + Environment.NewLine + ex.Message + Environment.NewLine + ex.Source + Environment.NewLine + ex.TargetSite + Environment.NewLine + ex.StackTrace);
				}
				else
				{
					throw;
				}
			}
			finally
			{
				_DM.CloseRead();
			}
		}

		/// <summary>
		/// ドメインをセット
		/// </summary>
		void CreateDomain()
		{
			ProgressReport(TraceLevel.Info, "出力ジオデータベースにドメインを作成しています");

			// Domains come from the template file geodatabase and are written to the output
			// connection in _con.
			FileGeodatabaseConnectionPath con = new FileGeodatabaseConnectionPath(new Uri(Constants.GetTemplateFile()));

			DDLWrap.CreateDomain(_con, con);
		}

		/// <summary>
		/// Uses _sr, so Execute must build the spatial reference before the first call.
		/// </summary>
		void CreateFD(string fdname)
		{
			ProgressReport(TraceLevel.Info, "フィーチャデータセットを作成しています:" + fdname);

			//フィーチャデータセットを作成
			DDLWrap.CreateFD(_con, fdname, _sr);
		}

		/// <summary>
		/// The definition is looked up by the current _DataType, so this must be called during a
		/// ParseDM action; a type missing from FCDefinitions throws KeyNotFoundException.
		/// </summary>
		void CreateFC(string dmFile, string fcname, long ref_scale = 0, bool hasZ = false)
		{
			ProgressReport(TraceLevel.Info, "フィーチャクラスを作成しています:" + fcname);

			var fcinf = Constants.FCDefinitions[_DataType];
			//フィーチャクラス定義ファイルパス
			var rtempfile = Path.Combine(Constants.GetTemplateFile(), _DataType);

			//各フィーチャクラス作成
			if (_DataType == "E7")
			{
				//annotation用
				DDLWrap.CreateAnnotationFC(_con, fcname, (AnnotationFeatureClassDefinition)fcinf.FcDef, _sr, _fdname, GetAliasName(), hasZ, ref_scale);
			}
			else
			{
				// Non-annotation classes get the Z flag but no reference scale; the alias comes
				// from the current record's layer.
				DDLWrap.CreateFC(_con, fcname, fcinf.FcDef, _sr, _fdname, GetAliasName(), hasZ);
			}
		}

		/// <summary>
		/// Writes one or more rows for the current record into fc; most cases only build geometry
		/// and attributes, then fall through to the single CreateRow at the end, while E7 and
		/// unknown types return early.
		/// </summary>
		void ConvertMain(Geodatabase gdb, FeatureClass fc, EditOperation.IEditContext context)
		{
			//属性データ初期値
			var fcdef = fc.GetDefinition();
			var sr = fcdef.GetSpatialReference();
			using (var fea_buffer = fc.CreateRowBuffer())
			{
				Geometry geometry = null;

				switch (_DataType)
				{
					case "M":
						// Field names come from nameof on the record members, so the target class
						// must have fields spelled exactly like those members.
						geometry = ConvertPolygon(_DM.m_M.pPoly, fcdef);

						fea_buffer[nameof(_DM.m_M.strId)] = _DM.m_M.strId;
						fea_buffer[nameof(_DM.m_M.strName)] = _DM.m_M.strName;
						fea_buffer[nameof(_DM.m_M.lngScale)] = _DM.m_M.lngScale;
						fea_buffer[nameof(_DM.m_M.strTitle)] = _DM.m_M.strTitle;
						fea_buffer[nameof(_DM.m_M.shtEditCnt)] = _DM.m_M.shtEditCnt;
						fea_buffer[nameof(_DM.m_M.shtVer)] = _DM.m_M.shtVer;
						fea_buffer[nameof(_DM.m_M.lngElmCnt)] = _DM.m_M.lngElmCnt;
						fea_buffer[nameof(_DM.m_M.lngRecCnt)] = _DM.m_M.lngRecCnt;
						fea_buffer[nameof(_DM.m_M.shtUnit)] = _DM.m_M.shtUnit;
						fea_buffer[nameof(_DM.m_M.strNid1)] = _DM.m_M.strNid1;
						fea_buffer[nameof(_DM.m_M.strNid2)] = _DM.m_M.strNid2;
						fea_buffer[nameof(_DM.m_M.strNid3)] = _DM.m_M.strNid3;
						fea_buffer[nameof(_DM.m_M.strNid4)] = _DM.m_M.strNid4;
						fea_buffer[nameof(_DM.m_M.strNid5)] = _DM.m_M.strNid5;
						fea_buffer[nameof(_DM.m_M.strNid6)] = _DM.m_M.strNid6;
						fea_buffer[nameof(_DM.m_M.strNid7)] = _DM.m_M.strNid7;
						fea_buffer[nameof(_DM.m_M.strNid8)] = _DM.m_M.strNid8;
						fea_buffer[nameof(_DM.m_M.strCrYYMM)] = _DM.m_M.strCrYYMM;
						fea_buffer[nameof(_DM.m_M.strInYYMM)] = _DM.m_M.strInYYMM;
						fea_buffer[nameof(_DM.m_M.shtPhCrs)] = _DM.m_M.shtPhCrs;
						fea_buffer[nameof(_DM.m_M.shtPhRec)] = _DM.m_M.shtPhRec;
						fea_buffer[nameof(_DM.m_M.strInpMc)] = _DM.m_M.strInpMc;
						fea_buffer[nameof(_DM.m_M.strAppNo)] = _DM.m_M.strAppNo;
						fea_buffer[nameof(_DM.m_M.shtSprfCd)] = _DM.m_M.shtSprfCd;
						fea_buffer[nameof(_DM.m_M.shtSepCd)] = _DM.m_M.shtSepCd;
						fea_buffer[nameof(_DM.m_M.shtCnvCd)] = _DM.m_M.shtCnvCd;
						fea_buffer[nameof(_DM.m_M.strOgnz)] = _DM.m_M.strOgnz;
						fea_buffer[nameof(_DM.m_M.strPhCrs1)] = _DM.m_M.strPhCrs1;
						fea_buffer[nameof(_DM.m_M.strPhYM1)] = _DM.m_M.strPhYM1;
						fea_buffer[nameof(_DM.m_M.lngPhScl1)] = _DM.m_M.lngPhScl1;
						fea_buffer[nameof(_DM.m_M.shtPhCnt1)] = _DM.m_M.shtPhCnt1;
						fea_buffer[nameof(_DM.m_M.shtPhStrt1)] = _DM.m_M.shtPhStrt1;
						fea_buffer[nameof(_DM.m_M.shtPhEnd1)] = _DM.m_M.shtPhEnd1;
						fea_buffer[nameof(_DM.m_M.strPhCrs2)] = _DM.m_M.strPhCrs2;
						fea_buffer[nameof(_DM.m_M.strPhYM2)] = _DM.m_M.strPhYM2;
						fea_buffer[nameof(_DM.m_M.lngPhScl2)] = _DM.m_M.lngPhScl2;
						fea_buffer[nameof(_DM.m_M.shtPhCnt2)] = _DM.m_M.shtPhCnt2;
						fea_buffer[nameof(_DM.m_M.shtPhStrt2)] = _DM.m_M.shtPhStrt2;
						fea_buffer[nameof(_DM.m_M.shtPhEnd2)] = _DM.m_M.shtPhEnd2;
						fea_buffer[nameof(_DM.m_M.strPhCrs3)] = _DM.m_M.strPhCrs3;
						fea_buffer[nameof(_DM.m_M.strPhYM3)] = _DM.m_M.strPhYM3;
						fea_buffer[nameof(_DM.m_M.lngPhScl3)] = _DM.m_M.lngPhScl3;
						fea_buffer[nameof(_DM.m_M.shtPhCnt3)] = _DM.m_M.shtPhCnt3;
						fea_buffer[nameof(_DM.m_M.shtPhStrt3)] = _DM.m_M.shtPhStrt3;
						fea_buffer[nameof(_DM.m_M.shtPhEnd3)] = _DM.m_M.shtPhEnd3;
						break;
					case "E1":
						geometry = ConvertPolygon(_DM.m_E1.pPoly, fcdef);
						ConvertHead(_DM.m_E1, fea_buffer);
						ConvertDM_E(_DM.m_E1, fea_buffer);
						break;
					case "E2":
						geometry = ConvertPolyline(_DM.m_E2.pPoly, fcdef);
						ConvertHead(_DM.m_E2, fea_buffer);
						ConvertDM_E(_DM.m_E2, fea_buffer);
						break;
					case "E3":
						geometry = ConvertCircle(_DM.m_E3.pPoly, fcdef);
						ConvertHead(_DM.m_E3, fea_buffer);
						ConvertDM_E(_DM.m_E3, fea_buffer);
						break;
					case "E4":
						geometry = ConvertArc(_DM.m_E4.pPoly, fcdef);
						ConvertHead(_DM.m_E4, fea_buffer);
						ConvertDM_E(_DM.m_E4, fea_buffer);
						break;
					case "E5":
						geometry = ConvertPnt(_DM.m_E5.pPnt, fcdef);
						ConvertHead(_DM.m_E5, fea_buffer);
						ConvertDM_E(_DM.m_E5, fea_buffer);
						break;
					case "E6":
						// The point geometry always uses the first vertex of the record's line.
						DMPoint item = new DMPoint();
						item.dblX = _DM.m_E6.pPoly.GetX(0);
						item.dblY = _DM.m_E6.pPoly.GetY(0);
						item.dblZ = _DM.m_E6.pPoly.GetZ(0);
						geometry = ConvertPnt(item, fcdef);
						ConvertHead(_DM.m_E6, fea_buffer);
						ConvertDM_E(_DM.m_E6, fea_buffer);
						// For layer 41 with codes 19, 32 or 42, one row is written per vertex
						// pair, each at the first-vertex point with its own angle and size 1; the
						// shared code below then adds one more row with angle and size 0.
						if (_DM.m_E6.LAYER == 41 && (_DM.m_E6.CODE == 19 ||
						   _DM.m_E6.CODE == 32 || _DM.m_E6.CODE == 42))
						{
							for (int i = 0; i < _DM.m_E6.pPoly.PCnt; i = i + 2)
							{
								using (var linebuilder = new LineBuilder(
									new Coordinate2D(_DM.m_E6.pPoly.GetX(i), _DM.m_E6.pPoly.GetY(i)),
									new Coordinate2D(_DM.m_E6.pPoly.GetX(i + 1), _DM.m_E6.pPoly.GetY(i + 1)),
									fcdef.GetSpatialReference())
								)
								{
									var seg = linebuilder.ToSegment();
									// Segment.Angle is in radians counter-clockwise from the first
									// axis; example: 0 gives 90 degrees and pi/2 gives 0.
									fea_buffer["dblAngle"] = -180 * seg.Angle / Math.PI + 90;
									fea_buffer["dblSize"] = 1;
								}
								fea_buffer[fcdef.GetShapeField()] = geometry;
								using var linefeature = fc.CreateRow(fea_buffer);
								context.Invalidate(linefeature);
							}
							fea_buffer["dblAngle"] = 0;
							fea_buffer["dblSize"] = 0;
						}
						else
						{
							// Other E6 records take angle and length from their first two
							// vertices.
							using (var linebuilder = new LineBuilder(
								new Coordinate2D(_DM.m_E6.pPoly.GetX(0), _DM.m_E6.pPoly.GetY(0)),
								new Coordinate2D(_DM.m_E6.pPoly.GetX(1), _DM.m_E6.pPoly.GetY(1)),
								fcdef.GetSpatialReference())
							)
							{
								var seg = linebuilder.ToSegment();
								fea_buffer["dblAngle"] = -180 * seg.Angle / Math.PI + 90;
								fea_buffer["dblSize"] = seg.Length;
							}
						}
									  break;
					case "E7":
						ConvertHead(_DM.m_E7, fea_buffer);
						ConvertDM_E(_DM.m_E7, fea_buffer);
						//アノテーションの場合はLINESIZEプロパティーが必要
						fea_buffer["LINESIZE"] = _DM.m_E7.LINESIZE;

						//Note: Must create as an AnnotationFeature.
						using (AnnotationFeature row = ((AnnotationFeatureClass)fc).CreateRow(fea_buffer) as AnnotationFeature)
						{
							// Annotation rows are created through the annotation class, given
							// class 0 and Placed status, then get their graphic and are stored
							// here, skipping the shared row code.
							row.SetAnnotationClassID(0);

							row.SetStatus(AnnotationStatus.Placed);
							var agf = new CIMTextGraphic();
							var e = _DM.m_E7;
							//テキスト形状（ポイントx2、回転時使用)
							var p1 = ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(e.pPnt.dblY, e.pPnt.dblX, sr);
							var p2 = ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(e.pPnt.dblY + 1.0, e.pPnt.dblX, sr);
							if (Math.Abs(e.dblAngle) > 0.0)
							{
								p2 = (MapPoint)ArcGIS.Core.Geometry.GeometryEngine.Instance.Rotate(p2, p1, (e.dblAngle / 180.0) * Math.PI);
							}
							agf.Shape = ArcGIS.Core.Geometry.PolylineBuilder.CreatePolyline(new List<MapPoint>() { p1, p2 }, sr);

							agf.Text = e.strText;
							//本来の大きさ
							//1mmの大きさで表示すると「;ΠП†∥」はソフトで表示しているプリンターだと1mmくらいになる機種が存在するが、
							//実際の測量図は1.3倍の大きさ
							var fsize = mm_to_point(e.dblSize) * 1.3;
							CIMTextSymbol sym = SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.BlackRGB, fsize);
							sym.VerticalAlignment = VerticalAlignment.Baseline; //見た目はBaseline相当
							sym.FontFamilyName = "ＭＳ ゴシック";
							sym.FontEncoding = FontEncoding.Unicode;
							sym.FontStyleName = "Regular";
							sym.Underline = false;
							sym.SetColor(ColorFactory.Instance.BlackRGB);
							sym.CountryISO = sym.LanguageISO = "Japanese";
							if (Math.Abs(e.dblAngle) > 0.0)
							{
								sym.Angle = e.dblAngle;
							}
							//縦書き
							if (e.shtDirection == 1)
							{
								sym.BlockProgression = BlockProgression.RTL;
								sym.VerticalGlyphOrientation = VerticalGlyphOrientation.Left;
							}

							// Example: spacing 1 with size 2 gives 50 percent.
							sym.LetterSpacing = (e.dblSpace / e.dblSize) * 100; //文字間隔はパーセントで記録されているので文字サイズで割って100をかける

							///ハロー(ソフトで表示されてなくて良くわからない）
							if (e.LINESIZE >= 7)
							{
								//文字を黒で塗りつぶして黒の線で囲う
								var fillsym = SymbolFactory.Instance.ConstructSolidFill(ColorFactory.Instance.BlackRGB);
								var strokesym = SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.BlackRGB, 0.1); //mm?
								sym.Symbol = SymbolFactory.Instance.ConstructPolygonSymbol(fillsym, strokesym);
							}

							if (MaskSize > 0)
							{
								var fillsym = SymbolFactory.Instance.ConstructSolidFill(ColorFactory.Instance.WhiteRGB);
								var strokesym = SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.WhiteRGB, 0); //mm?
								sym.HaloSymbol = SymbolFactory.Instance.ConstructPolygonSymbol(fillsym, strokesym);
								sym.HaloSize = MaskSize;
							}

							CIMSymbolReference symbol = new CIMSymbolReference();
							symbol.Symbol = sym;
							agf.Symbol = symbol;

							row.SetGraphic(agf);
							row.Store();
							context.Invalidate(row);
						}
						return;
					default:
						return;
				}
				//フィーチャーを初めて処理した時はよくわからないエラーになりフィーチャークラスに登録されない
				//2回目からは正常に処理されるのでAddを入れて初回のみ処理した状態にした
				fea_buffer[fcdef.GetShapeField()] = geometry;
				using var feature = fc.CreateRow(fea_buffer);
				context.Invalidate(feature);
				feature.GetObjectID();

				//属性付きの編集では  作ったフィーチャオブジェクトを editOperation.Callback 内で context.Invalidate(editFeature)を使う必要あり
			}
		}
		/// <summary>
		/// DM地図ヘッダーを属性値に変換
		/// </summary>
		/// <param name="head"></param>
		void ConvertHead(DMHead head, RowBuffer buffer)
		{
			// strId always comes from the last "M" record, not from head.
			buffer["strId"] = _DM.m_M.strId;
			buffer["strRecType"] = head.strRecType;
			buffer["LAYER"] = head.LAYER;
			buffer["CODE"] = head.CODE;
			buffer["shtAreaCd"] = head.shtAreaCd;
			buffer["shtInfoCd"] = head.shtInfoCd;
			buffer["lngElmNo"] = head.lngElmNo;
			buffer["shtLvl"] = head.shtLvl;
			buffer["lngElmCnt"] = head.lngElmCnt;
			buffer["lngGrpCnt"] = head.lngGrpCnt;
			buffer["lngPgnCnt"] = head.lngPgnCnt;
			buffer["lngPlnCnt"] = head.lngPlnCnt;
			buffer["lngCrcCnt"] = head.lngCrcCnt;
			buffer["lngArcCnt"] = head.lngArcCnt;
			buffer["lngPntCnt"] = head.lngPntCnt;
			buffer["lngDrnCnt"] = head.lngDrnCnt;
			buffer["lngAntCnt"] = head.lngAntCnt;
			buffer["lngAtbCnt"] = head.lngAtbCnt;
			buffer["shtGrTnCnt"] = head.shtGrTnCnt;
			buffer["lngRecCnt"] = head.lngRecCnt;
			buffer["strInsYYMM"] = head.strInsYYMM;
			buffer["strUpdYYMM"] = head.strUpdYYMM;
			buffer["strDelYYMM"] = head.strDelYYMM;
			buffer["shtEvalKbn"] = head.shtEvalKbn;
		}

		/// <summary>
		/// DM_Eファイル情報を属性値に変換
		/// </summary>
		/// <param name="head"></param>
		/// <param name="buffer"></param>
		void ConvertDM_E(DM_E head, RowBuffer buffer)
		{
			buffer["shtFigKbn"] = head.shtFigKbn;
			buffer["shtDataKbn"] = head.shtDataKbn;
			buffer["shtPrcKbn"] = head.shtPrcKbn;
			buffer["shtAntKbn"] = head.shtAntKbn;
			buffer["shtInvKbn"] = head.shtInvKbn;
			buffer["LFLAG"] = head.LFLAG;
			buffer["shtDataCnt"] = head.shtDataCnt;
			// Example: head X 1050 with the "M" record point at 1000 stores 50.
			buffer["dblPntX"] = head.pPnt.dblX - _DM.m_M.pPnt.dblX; //pDataの示す標準点からの相対位置
			buffer["dblPntY"] = head.pPnt.dblY - _DM.m_M.pPnt.dblY;
			buffer["strValue"] = head.strValue;
			buffer["ELEV"] = head.ELEV;
			buffer["shtAtbKbn"] = head.shtAtbKbn;
		}

		//フィーチャ種別毎の編集
		/// <summary>
		/// ポイントフィーチャ編集
		/// </summary>
		/// <param name="fmData"></param>
		/// <param name="fcdef"></param>
		/// <returns></returns>
		Geometry ConvertPnt(DMPoint fmData, FeatureClassDefinition fcdef)
		{
			// Points are built as (Y, X), so the record's Y becomes map X; Z is used only when the
			// class has Z.
			var sr = fcdef.GetSpatialReference();

			var y = fmData.dblY;
			var x = fmData.dblX;
			var z = fmData.dblZ;

			if (!fcdef.HasZ())
			{
				return ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, sr);
			}
			else
			{
				return ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, z, sr);
			}
		}

		/// <summary>
		/// ポリラインフィーチャ編集
		/// </summary>
		/// <param name="fmData"></param>
		/// <param name="fcdef"></param>
		/// <returns></returns>
		Geometry ConvertPolyline(DMPoly fmData, FeatureClassDefinition fcdef)
		{
			// Returns null with an error report when there are no vertices or fewer than two
			// remain after merging repeats.
			if (fmData.PCnt <= 0)
			{
				ProgressReport(TraceLevel.Error, "ポリラインの構成点が存在しません：" + fcdef.GetName());
				return null;
			}

			var sr = fcdef.GetSpatialReference();

			var lstv = new List<MapPoint>();
			for (int i = 0; i <= fmData.PCnt - 1; i++)
			{
				//2つ重なっているとジオメトリエラーになるので排除
				if (i <= 0 || fmData.GetX(i) != fmData.GetX(i - 1) || fmData.GetY(i) != fmData.GetY(i - 1) || fmData.GetZ(i) != fmData.GetZ(i - 1))
				{
					var y = fmData.GetY(i);
					var x = fmData.GetX(i);
					var z = fmData.GetZ(i);
					lstv.Add(fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, z, sr) : ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, sr));
				}
			}
			if (lstv.Count < 2)
			{
				ProgressReport(TraceLevel.Error, "ポリラインの構成点が不足しています：" + fcdef.GetName());
				return null;
			}

			using (var polylinebuilder = new PolylineBuilder(lstv))
			{
				polylinebuilder.SpatialReference = sr;
				if (fcdef.HasZ()) { polylinebuilder.HasZ = true; }

				return polylinebuilder.ToGeometry();
			}
		}

		/// <summary>
		/// ポリゴンフィーチャ編集
		/// </summary>
		/// <param name="fmData"></param>
		/// <param name="fcdef"></param>
		/// <returns></returns>
		Geometry ConvertPolygon(DMPoly fmData, FeatureClassDefinition fcdef)
		{
			// Like ConvertPolyline but needs three distinct vertices, closes the ring with the
			// first vertex if the source is not closed, and simplifies the result when it is not
			// simple.
			if (fmData.PCnt <= 0)
			{
				ProgressReport(TraceLevel.Error, "ポリゴンの構成点が存在しません：" + fcdef.GetName());
				return null;
			}

			var sr = fcdef.GetSpatialReference();

			var lstv = new List<MapPoint>();
			for (int i = 0; i <= fmData.PCnt - 1; i++)
			{
				//2つ重なっているとポリゴンデータとしては面積なし異常
				if (i <= 0 || fmData.GetX(i) != fmData.GetX(i - 1) || fmData.GetY(i) != fmData.GetY(i - 1) || fmData.GetZ(i) != fmData.GetZ(i - 1))
				{
					var y = fmData.GetY(i);
					var x = fmData.GetX(i);
					var z = fmData.GetZ(i);
					lstv.Add(fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, z, sr) : ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, sr));
				}
			}
			if (lstv.Count < 3)
			{
				ProgressReport(TraceLevel.Error, "ポリゴンの構成点が不足しています：" + fcdef.GetName());
				return null;
			}
			if (!fmData.IsClose())
			{
				var y = fmData.GetY(0);
				var x = fmData.GetX(0);
				var z = fmData.GetZ(0);
				lstv.Add(fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, z, sr) : ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(y, x, sr));
			}

			using (var polygonbuilder = new PolygonBuilder(lstv))
			{
				polygonbuilder.SpatialReference = sr;
				if (fcdef.HasZ()) { polygonbuilder.HasZ = true; }

				ArcGIS.Core.Geometry.Geometry geo = polygonbuilder.ToGeometry();
				if (!ArcGIS.Core.Geometry.GeometryEngine.Instance.IsSimpleAsFeature(geo, false))
				{
					geo = ArcGIS.Core.Geometry.GeometryEngine.Instance.SimplifyAsFeature(geo, false);
				}
				return geo;
			}
		}

		/// <summary>
		/// 円弧フィーチャ編集
		/// </summary>
		/// <param name="fmData"></param>
		/// <param name="fcdef"></param>
		/// <returns></returns>
		Geometry ConvertArc(DMPoly fmData, FeatureClassDefinition fcdef)
		{
			// Needs exactly three vertices: index 0 is the start, index 2 the end and index 1 a
			// point the arc passes through.
			if (fmData.PCnt != 3)
			{
				ProgressReport(TraceLevel.Error, "円弧の構成点が不足しています：" + fcdef.GetName());
				return null;
			}
			var sr = fcdef.GetSpatialReference();
			MapPoint p1 = fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(0), fmData.GetX(0), fmData.GetZ(0), sr) :
										 ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(0), fmData.GetX(0), sr);
			MapPoint p2 = fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(1), fmData.GetX(1), fmData.GetZ(1), sr) :
										 ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(1), fmData.GetX(1), sr);
			MapPoint p0 = fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(2), fmData.GetX(2), fmData.GetZ(2), sr) :
										 ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(2), fmData.GetX(2), sr);

			//構成点を通る弧オブジェクトを作成
			using (var ellipticarcbuilder = new EllipticArcBuilder(p1, p0, new Coordinate2D(p2)))
			{
				ellipticarcbuilder.SpatialReference = sr;
				using (var polylinebuilder = new PolylineBuilder(ellipticarcbuilder.ToSegment()) { SpatialReference = sr })
				{
					if (fcdef.HasZ()) { polylinebuilder.HasZ = true; }
					return polylinebuilder.ToGeometry();
				}
			}
		}

		/// <summary>
		/// 円フィーチャ編集
		/// </summary>
		/// <param name="fmData"></param>
		/// <param name="fcdef"></param>
		/// <returns></returns>
		Geometry ConvertCircle(DMPoly fmData, FeatureClassDefinition fcdef)
		{
			// Fits an arc through the three vertices, takes the distance from the first vertex to
			// that arc's centre as radius, and returns a polygon bounded by a full circle that
			// starts and ends at the first vertex.
			if (fmData.PCnt != 3)
			{
				ProgressReport(TraceLevel.Error, "円弧の構成点が不足しています：" + fcdef.GetName());
				return null;
			}
			var sr = fcdef.GetSpatialReference();
			MapPoint p1 = fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(0), fmData.GetX(0), fmData.GetZ(0), sr) :
										 ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(0), fmData.GetX(0), sr);
			MapPoint p2 = fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(1), fmData.GetX(1), fmData.GetZ(1), sr) :
										 ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(1), fmData.GetX(1), sr);
			MapPoint p0 = fcdef.HasZ() ? ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(2), fmData.GetX(2), fmData.GetZ(2), sr) :
										 ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(fmData.GetY(2), fmData.GetX(2), sr);

			using (var ellipticarcbuilder = new EllipticArcBuilder(p1, p0, new Coordinate2D(p2)))
			{
				ellipticarcbuilder.SpatialReference = sr;

				//弧オブジェクトと中心点までの距離を半径として円弧オブジェクトを生成
				var radius = ArcGIS.Core.Geometry.GeometryEngine.Instance.Distance(p1, ellipticarcbuilder.CenterPoint.ToMapPoint(sr));

				//2d円弧をもとに円弧オブジェクトを作成（ArcOrientation.ArcClockwiseは意味なし）
				using (var ellipticarcbuilder1 = new EllipticArcBuilder(ellipticarcbuilder.CenterPoint, radius, ArcOrientation.ArcClockwise, sr)
				{ SpatialReference = sr, EndPoint = p1, StartPoint = p1 })
				{

					//ポリゴン作成、穴を空聞けないので円の外周で近似
					var lstseg = new List<Segment>() { ellipticarcbuilder1.ToSegment() };
					using (var polygonbuilder = new PolygonBuilder(lstseg))
					{
						polygonbuilder.SpatialReference = sr;
						if (fcdef.HasZ()) { polygonbuilder.HasZ = true; }

						return polygonbuilder.ToGeometry();
					}
				}
			}
		}

		/// <summary>
		/// フィールドエイリアス取得
		/// </summary>
		/// <returns></returns>
		private string GetAliasName()
		{
			short shtLayer;

			//図郭線は-1
			if (_DataType == "M")
			{
				shtLayer = -1;
			}
			else
			{
				shtLayer = _DM.GetLayerCode(_DataType);
			}

			XElement layerinfo = (from p in XElement.Load(Constants.GetCodeFile()).Elements("layer")
								  where p.Attribute("id").Value == shtLayer.ToString()
								  select p).FirstOrDefault();
			if (layerinfo != null)
			{
				return (layerinfo.Attribute("name").Value);
			}

			return ("");
		}

		double mm_to_point(double dblMM)
		{
			//1ポイントは0.3528 mmなので
			return dblMM / 0.3528;
		}
		/// <summary>
		/// 汎用プログレスバー
		/// </summary>
		/// <param name="level"></param>
		/// <param name="message"></param>
		/// <param name="percent"></param>
		/// <param name="stop"></param>
		void ProgressReport(TraceLevel level, string message, int percent = -1, bool stop = false)
		{
			// Reports are dropped when no progress sink has been set, as happens before Execute
			// runs.
			if (_Progress != null)
			{
				_Progress.Report(Tuple.Create(level, percent, message, stop));
			}
		}
	}
}
