/*
 * Stores an ordered point list in three parallel ArrayLists of boxed doubles, with intPCnt as the
 * point count. Every add appends to all three lists and increments the count, so index i means the
 * same point in each list. Points are read back by index through GetX, GetY and GetZ, and AddPoly
 * uses these to append another polygon's points. Each try/catch only rethrows, so errors such as
 * an out-of-range index reach the caller unchanged.
 */
using System;
using System.Collections;

namespace OBVOZO.ElraVo.DMImporter
{
  /// <summary>
  /// ArcGISのポリゴンの役割を果たす
  /// </summary>
  internal class DMPoly : System.ICloneable
  {
    //ポリゴンの頂点数（最初と終点は同じ座標と仮定する）
    protected int intPCnt = 0;
    //座標を保持するコレクション
    protected ArrayList aryLngX = new ArrayList();
    protected ArrayList aryLngY = new ArrayList();
    protected ArrayList aryLngZ = new ArrayList();

    /// <summary>
    /// リセット
    /// </summary>
    /// <returns></returns>
    public bool Reset()
    {
      try
      {
        this.intPCnt = 0;
        this.aryLngX.Clear();
        this.aryLngY.Clear();
        this.aryLngZ.Clear();
      }
      catch (Exception)
      {
        throw;
      }
      return true;
    }

    public int PCnt
    {
      get
      {
        //ポイント数を返却する
        return this.intPCnt;
      }
    }

    /// <summary>
    /// ポイントデータ追加（平面直角）
    /// 内部格納方式は平面直角と緯度経度共通
    /// </summary>
    /// <param name="dblX"></param>
    /// <param name="dblY"></param>
    /// <returns></returns>
    public bool AddPnt(double dblX, double dblY)
    {
      try
      {
        this.intPCnt += 1;
        this.aryLngX.Add(dblX);
        this.aryLngY.Add(dblY);
        // Two-coordinate points store Z as 0.0 so the Z list stays aligned and GetZ always finds a
        // value.
        this.aryLngZ.Add(0.0);

      }
      catch (Exception)
      {
        throw;
      }
      return true;
    }

    /// <summary>
    /// ポイントデータ追加（緯度経度）
    /// 内部格納方式は平面直角と緯度経度共通
    /// </summary>
    /// <param name="dblX"></param>
    /// <param name="dblY"></param>
    /// <param name="dblZ"></param>
    /// <returns></returns>
    public bool AddPnt(double dblX, double dblY, double dblZ)
    {
      try
      {
        this.intPCnt += 1;
        this.aryLngX.Add(dblX);
        this.aryLngY.Add(dblY);
        this.aryLngZ.Add(dblZ);
      }
      catch (Exception)
      {
        throw;
      }
      return true;
    }

    /// <summary>
    /// ポリゴンを加算（終点除く）
    /// </summary>
    /// <param name="pPoly"></param>
    /// <param name="blRev"></param>
    /// <returns></returns>
    public bool AddPoly(DMPoly pPoly, bool blRev)
    {
      try
      {
        int i = 0;
        // Copies PCnt - 1 points and leaves one out: forward skips index 0, reverse skips the last
        // index. With 4 points, forward appends indices 1, 2, 3 and reverse appends 2, 1, 0. A
        // source with 0 or 1 points adds nothing.
        for (i=1; i<=pPoly.PCnt-1; i++)
        {
          if (blRev)
          {
            this.AddPnt(pPoly.GetX(pPoly.PCnt-1-i), pPoly.GetY(pPoly.PCnt-1-i), pPoly.GetZ(pPoly.PCnt-1-i));
          }
          else
          {
            this.AddPnt(pPoly.GetX(i), pPoly.GetY(i), pPoly.GetZ(i));
          }
        }
        return true;
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// X座標を返す
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public double GetX(int idx)
    {
      try
      {
        return (double)aryLngX[idx];
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Y座標を返す
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public double GetY(int idx)
    {
      try
      {
        return (double)aryLngY[idx];
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Z座標を返す
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public double GetZ(int idx)
    {
      try
      {
        return (double)aryLngZ[idx];
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// 閉じたポリゴンか確認
    /// </summary>
    /// <returns></returns>
    public bool IsClose()
    {
      try
      {
        //3点未満の場合は常に閉じていない
        if (this.PCnt < 3)
        {
          return false;
        }
        //最初と最終の座標が同じなら閉じている
        if (GetX(0) == GetX(this.PCnt - 1) && GetY(0) == GetY(this.PCnt - 1) && GetZ(0) == GetZ(this.PCnt - 1))
        {
          // Closure needs exact double equality of X, Y and Z for the first and last points; for
          // example, (0,0,0),(1,0,0),(0,0,0) counts as closed.
          return true;
        }
          }
      catch (Exception)
      {
        throw;
      }
      return false;

    }

    /// <summary>
    /// ディープコピー
    /// </summary>
    /// <returns></returns>
    public DMPoly DeepCopy()
    {
      // Clone alone would share the three lists with the copy, so adds on one would show in the
      // other while their counts diverged. Cloning the lists gives the copy its own, and the boxed
      // doubles are immutable, so sharing the elements is harmless.
      DMPoly c = (DMPoly)this.Clone();
      c.aryLngX = (ArrayList)this.aryLngX.Clone();
      c.aryLngY = (ArrayList)this.aryLngY.Clone();
      c.aryLngZ = (ArrayList)this.aryLngZ.Clone();
      return c;
    }

    /// <summary>
    /// ディープコピー：Memberwise
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      return this.MemberwiseClone();
    }
  }
}
