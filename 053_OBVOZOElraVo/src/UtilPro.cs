/*
 * Stateless helpers over the ArcGIS Pro desktop that read from Project.Current and
 * FrameworkApplication. They find a style symbol, find or activate a map pane by name, load a
 * project map, create a uniquely named map and open it in a pane, and start a tool or command by
 * its DAML id. LoadMap returns null for an unknown name, while CreateMap creates a new map on
 * every call.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Wrappers;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace OBVOZO.ElraVo
{
    public static class UtilPro
    {
        #region プロジェクト（参考）

        /// <summary>
        /// スタイルから記号を検索（引数はスタイル一覧で確認）
        /// </summary>
        public static CIMSymbol GetSymbol(string styleProjectName, string styleName, StyleItemType styleType = StyleItemType.PointSymbol)
        {
            // Uses the first style project whose name matches exactly, and returns the first
            // matching item's symbol, or null when no item matches.
            return ArcGIS.Desktop.Mapping.StyleHelper.SearchSymbols(
                        Project.Current.GetItems<StyleProjectItem>().Where(p => p.Name == styleProjectName).FirstOrDefault()
                        , styleType
                        , styleName).FirstOrDefault()?.Symbol;

        }
        /// <summary>
        /// 指定したマップ名のPanを検索（マップは検索しない）
        /// </summary>
        /// <param name="mapname"></param>
        /// <returns></returns>
        public static IMapPane? FindMapPane(string mapname)
        {
            // Returns null when no open pane shows a map with that name; no pane is opened.
            return FrameworkApplication.Panes.OfType<IMapPane>().FirstOrDefault(mp => mp.MapView != null && mp.MapView.Map != null && mp.MapView.Map.Name == mapname);
        }

        /// <summary>
        /// 指定マップ名のPaneアクティブにする（タブとして独立Paneとしてオープン中のみ）
        /// </summary>
        public static bool ActivePaneMap(string mapname)
        {
            //アクティブPane判定
            var ActivePane = FrameworkApplication.Panes.ActivePane;
            // If the active pane already shows the map, nothing changes and true is returned.
            if (ActivePane != null && ActivePane is IMapPane && ((IMapPane)ActivePane).MapView?.Map?.Name == mapname)
            {
                return true;
            }

            foreach (var pane in FrameworkApplication.Panes)
            {
                if (pane is IMapPane actpane)
                {
                    // This pass compares the pane caption rather than the map name, so it finds
                    // only panes whose caption equals the given name.
                    if (actpane.Caption == mapname)
                    {
                        ((Pane)actpane).Activate();
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region プロジェクトマップ （めっちゃ重要
        /// <summary>
        /// 指定したマップ名のマップをプロジェクトから読み込む（マップ名がなければ、nullを返す）
        /// </summary>
        /// <param name="mapname">読み込むランドマップ名</param>
        public static Map? LoadMap(string mapname)
        {
            // The match is exact and case-sensitive; if several maps share the name, the first one
            // wins.
            MapProjectItem? mapProjectItem = Project.Current.GetItems<MapProjectItem>().FirstOrDefault(m => m != null && m.Name == mapname);
            if (mapProjectItem != null)
            {
                return mapProjectItem.GetMap();
            }
            return null;
        }

        /// <summary>
        /// プロジェクトに新規マップ作成し、作成したマップを返す（マップ名が重複したときは、重複しない名前を付加する）
        /// </summary>
        /// <param name="mapname">初期マップ名</param>
        /// <param name="bmap">バックグラウンドのグローバルマップ</param>
        public static async Task<Map> CreateMap(string mapname = "Map", Basemap bmap = Basemap.Default)
        {
            //新規ネームの作製
            string newname = mapname;

            Project proj = Project.Current;
            //TOC上重複しない名前を作製
            for (int i = 0; i < 100; i++)
            {
                newname = (i == 0) ? mapname : mapname + i.ToString();

                if (proj.GetItems<MapProjectItem>().Count(mpi =>
                {
                    if (mpi == null) return false;
                    // Each test loads every project map to read its name, so the work grows with
                    // the number of maps times the number of attempts.
                    Map? buf = mpi.GetMap();
                    if (buf == null) return false;
                    return buf.Name == newname;
                }) == 0)
                { break; }
            }

            //新規マップ作成
            Map newmap = MapFactory.Instance.CreateMap(newname, MapType.Map, MapViewingMode.Map, bmap);

            //新規マップを表示してみる。
            await FrameworkApplication.Panes.CreateMapPaneAsync(newmap);
            return newmap;
        }

        #endregion

        #region ツール等
        /// <summary>
        /// ツールを名前を指定して使用可能な状態なら実行させる
        /// </summary>
        /// <param name="toolname">プラグイン定義DAMLのコネクトIDを指定</param>
        /// <param name="itemidx">もし、パレット複数ボタンタイプなら、指定した実行ボタンインデックスを指定</param>
        public static bool SetCurrentTool(string toolname, int itemidx = -1)
        {
            IPlugInWrapper wrp = FrameworkApplication.GetPlugInWrapper(toolname, true);    //trueはinitializeする
            // Any index of zero or more switches to the palette's default item; the index value
            // itself is not read beyond that.
            if (itemidx >= 0) wrp = ((IPaletteWrapper)wrp).DefaultItem; //パレットボタンなら、そのボタンを指定する
            if (!wrp.Enabled) return false; //操作可能かチェック

            // The tool is started by the original toolname, and the returned task is not awaited,
            // so true comes back before the tool becomes current.
            if (wrp is Tool)
            {
                //ツールなら、toolConnectionPathでアクセスする
                FrameworkApplication.SetCurrentToolAsync(toolname);
                return true;
            }

            //ツール以外はcommandとして実行
            ((System.Windows.Input.ICommand)wrp).Execute(null);
            // Commands return false even after running, so true means a tool was started.
            return false;
        }
        #endregion

    }

}
