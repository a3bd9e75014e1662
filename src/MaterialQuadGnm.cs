/*
 * Maps one cell of a sprite-sheet texture onto this quad by writing the mesh UVs and setting the
 * quad's scale. Each size pattern indexes the tables below: cell width in UV units, rows per sheet
 * and a vertical start offset. SetTexture reads its pattern from the sixth character of the
 * texture name and always uses column 0. The editor overload takes column, row, pattern and scale
 * directly.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Serialize;
using System;
using Game;

public class MaterialQuadGnm : MaterialQuad
{
	/// <summary>
	/// Number of rows per sheet for each pattern; with the size and offset, row 0 ends exactly at V
	/// = 1.
	/// </summary>
	public static readonly ReadOnlyCollection<int> c_sizePatternKindNum = Array.AsReadOnly (new int[] { 6, 8, 5 }); // 切り出しX個数
	public static readonly ReadOnlyCollection<float> c_sizePatternSize = Array.AsReadOnly (new float[] { 0.15625f, 0.1171875f, 0.1953125f }); // 切り出しサイズ(w, h)
	public static readonly ReadOnlyCollection<float> c_sizePatternOfs = Array.AsReadOnly (new float[]  { 0.0625f, 0.0625f, 0.0234375f }); // 開始オフセット(w, h)

	//サイズはユニットで決める
	public static readonly ReadOnlyCollection<float> c_sizePatternSize2 = Array.AsReadOnly (new float[]{ 0.15625f, 0.1171875f, 0.1953125f }); // 切り出しサイズ(w, h)
	/// <summary>
	/// Same values as the first tables; only _GetTextureUV_2 reads these.
	/// </summary>
	public static readonly ReadOnlyCollection<float> c_sizePatternOfs2 = Array.AsReadOnly (new float[]{ 0.0625f, 0.0625f, 0.0234375f }); // 開始オフセット(w, h)

	/// <summary>
	/// テクスチャを貼り付ける
	/// </summary>
	/// <param name="i_itemData">アイテムのマスターデータ</param>
	public void SetTexture( AssetUnitMaster.Data i_itemData )
	{
		int spr_line = i_itemData.texPos;	// テクスチャ行

		// サイズパターンは字の文字列から受け取る
		int spr_sizePtn = GetSprSize (i_itemData.texName);

		MeshFilter filter = this.GetComponent<MeshFilter> ();
		// Column is fixed at 0, so only the row and the size pattern vary here.
		filter.mesh.uv = _GetTextureUV(0, spr_line, spr_sizePtn);  //ここで切り出し位置調整しています

		//スケーリング
		Vector3 scaling = this.transform.localScale;
		// Overwrites any editor scale with a fixed 0.16 on x and y, leaving z unchanged.
		scaling.x = 0.16f;	// 基本サイズ
		scaling.y = 0.16f;
		this.transform.localScale = scaling;
	}

	/// <summary>
	/// テクスチャを貼り付ける(ボタンエディタ用)
	/// </summary>
	public void SetTexture(int i_cellNo, int i_texPos, int i_sizePtn, float i_size)
	{
		MeshFilter filter = this.GetComponent<MeshFilter> ();
		filter.mesh.uv = _GetTextureUV_2(i_cellNo, i_texPos, i_sizePtn);  //ここで切り出し位置調整しています

		//スケーリング
		Vector3 scaling = this.transform.localScale;
		scaling.x = i_size;
		scaling.y = i_size;
		this.transform.localScale = scaling;
	}

	public int GetSprSize(string i_texName)
	{
		// Requires a name of at least six characters.
		char sizeKey = i_texName [5];		//名前の6文字目でサイズが変わる

		int size = 1;

		// M, L and S map to MaterialAnim.SizePattern values, and A or any other character gives 1.
		// The result indexes the three-entry tables, so it must be 0 to 2.
		switch (sizeKey) {
		case 'M': size = (int)MaterialAnim.SizePattern.M; break;
		case 'L': size = (int)MaterialAnim.SizePattern.L; break;
		default:
			switch (sizeKey) {	// 串肉タイプ
			case 'A': size = 1; break;
			case 'S': size = (int)MaterialAnim.SizePattern.S; break;
			default:
				size = 1;
				break;
			}
			break;
		}

		return size;
	}

	///<summary>
	/// GNM　デフォルトの切り出し位置と大きさを使った処理
	/// 切り出し開始位置・size
	/// </summary>
	private Vector2[] _GetTextureUV(int i_cellNo, int i_line, int i_sizePtn)		//i_numによってサイズを変えキリヌキ位置を変えます
	{
		int sze = i_sizePtn;

		// サイズ計算
		float w = c_sizePatternSize[ sze ];
		float ofsX = w * i_cellNo;
		// Rows count down from the top. Pattern 0, row 0: 0.15625 × (6 − 0 − 1) + 0.0625 =
		// 0.84375, so the cell spans V 0.84375 to 1.0. Row 5 starts at 0.0625.
		float ofsY = w * (c_sizePatternKindNum[ sze ] - i_line-1) + c_sizePatternOfs[ sze ];

		// Corners are bottom-left, top-right, bottom-right, top-left, and must follow the mesh's
		// vertex order.
		return new Vector2[]
		{
			new Vector2(ofsX, ofsY), new Vector2(ofsX + w, ofsY + w), new Vector2(ofsX + w, ofsY), new Vector2(ofsX, ofsY + w)
		};
	}

	///<summary>
	/// 切り出し開始位置・size
	/// </summary>
	private Vector2[] _GetTextureUV_2(int i_cellNo, int i_line, int i_sizePtn) //i_numによってサイズを変えキリヌキ位置を変えます
	{
		int sze = i_sizePtn;

		//サイズ計算
		float w = c_sizePatternSize2[ sze ];
		float ofsX = w * i_cellNo;
		// Same calculation as _GetTextureUV, with the second size and offset tables.
		float ofsY = w * (c_sizePatternKindNum[ sze ] - i_line-1) + c_sizePatternOfs2[ sze ];

		return new Vector2[]
		{
			new Vector2(ofsX, ofsY), new Vector2(ofsX + w, ofsY + w), new Vector2(ofsX + w, ofsY), new Vector2(ofsX, ofsY + w)
		};
	}

}
