/*
 * Animates a sprite sheet on a mesh by rewriting the mesh UVs from a small frame table. s_anims is
 * a chain of frames: each entry gives a cell column (_INDEX) and the entry that follows it (_NEXT,
 * where -1 holds the frame). Play finds the first entry through s_animIndexes[type][animNo].
 * Update counts m_animFrame down and moves to _NEXT through _SetUV. The texture row comes from
 * line, and the cell size and offsets come from the sizePtn tables. Awake must run before Start
 * because every path writes to m_mesh.
 */
using UnityEngine;
using System.Collections.ObjectModel;
using System;

public class MaterialAnim : MonoBehaviour 
{

	/// <summary>
	/// Selects the row of s_animIndexes; only a row for type 0 is listed.
	/// </summary>
	public short type;
	// 横のエフェクトを指定する
	public short line;
    public SizePattern sizePtn;
	/// <summary>
	/// Frames each table entry is shown before the next one; _SetUV reloads it every time the entry
	/// changes.
	/// </summary>
	public short frame;
	[SerializeField]
	public int shadowType = 0;
    /// <summary>
    /// A nonzero value makes Start call InitStay instead of Play.
    /// </summary>
    [SerializeField]
    public int loopAnime = 0;

	public enum AnimNo{
		Idle = 0,
		Move,
		Loop,
		Dummy, 
	}
	public enum Dir{
		N = 0,	// NONE
		L,
		R,
	}
    public enum SizePattern
    {
        S = 0,
        M,
        L,
        Num
    }

    /// <summary>
    /// Each table is indexed by SizePattern: the row count, the width and height of one cell in UV
    /// units, and the v offset.
    /// </summary>
    public static readonly ReadOnlyCollection<int> c_sizePatternKindNum      = Array.AsReadOnly(new int[]   { 6, 8, 5 });
    public static readonly ReadOnlyCollection<float> c_sizePatternSize       = Array.AsReadOnly(new float[] { 0.15625f, 0.1171875f, 0.1953125f });
    public static readonly ReadOnlyCollection<float> c_sizePatternOfs        = Array.AsReadOnly(new float[] { 0.0625f, 0.0625f, 0.0234375f });

    /// <summary>
    /// Entries chain into loops. Entry 0 holds still. Entries 1→2→3→4 loop back to 1 over cells 1,
    /// 0, 2, 0. Entries 5→6→7 loop over cells 0, 3, 4. Entries 8→9 alternate cells 0 and 1.
    /// </summary>
    private static AnimData[] s_anims = new AnimData[] {
		// 0:最初の表現
		new AnimData(0, -1, 0),				// 0
		new AnimData(1, 2, 0),
		new AnimData(0, 3, 0),
		new AnimData(2, 4, 0),
		new AnimData(0, 1, 0),
		// A:Loop表現
		new AnimData(0, 6, 0),				// 5
		new AnimData(3, 7, 0),
		new AnimData(4, 5, 0),
		new AnimData(0, 9, 0),
		new AnimData(1, 8, 0),
	};
	/// <summary>
	/// Gives the start entry for Idle, Move and Loop in that order: 5, 1 and 8.
	/// </summary>
	private static int[][] s_animIndexes = new int[][]{
		new int[]{ 5,1,8 },
	};

	//================================================================
	// Member
	//================================================================
	private short m_dir;
	private Mesh m_mesh;
	/// <summary>
	/// The scale captured in Start; SetFlip keeps or negates its x component.
	/// </summary>
	private Vector2 m_scale;
	private AnimNo m_animNo;
	private int m_animIndex;
	private int m_animFrame;	// 表現フレーム

	//================================================================
	// methods
	//================================================================
	void Awake()
	{
		m_mesh = gameObject.GetComponent<MeshFilter> ().mesh;
	}

	void Start () 
	{
		m_scale = transform.localScale;

		m_animNo = AnimNo.Dummy;	// Dir に最初は更新してほしいのでダミー値
		// -1 matches no entry, so the first _SetUV call cannot skip the frame.
		m_animIndex = -1;
		Dir dir = UnityEngine.Random.value > 0.5f ? Dir.L : Dir.R;

		if (loopAnime != 0)
		{
			InitStay ();
		}
		else
		{
			Play(AnimNo.Idle, dir);
		}
	}

	void Update () 
	{
		// An entry with _NEXT of -1 stays on screen and is no longer counted down.
		if (s_anims[m_animIndex]._NEXT >= 0) 
		{
            if (--m_animFrame <= 0) {
				_SetUV (s_anims [m_animIndex]._NEXT, (Dir)m_dir);
			}
		}
	}

	/// <summary>
	/// 表現を変える。
	/// </summary>
	/// <param name="i_animNo">I_anim no.</param>
	/// <param name="i_dir">I_dir.</param>
	public void Play(AnimNo i_animNo, Dir i_dir = Dir.N)
	{
		// Dir.N with the same animation does nothing. A different animation, or an explicit
		// direction, restarts from the start entry, unless that entry is already showing.
		if (m_animNo != i_animNo || i_dir != Dir.N) 
		{
			m_animNo = i_animNo;
			m_dir = (short)i_dir;
			_SetUV (s_animIndexes [type] [(int)i_animNo], (Dir)m_dir);
		}
	}

	/// <summary>
	/// Loop 再生指定。
	/// </summary>
	public void InitStay()
	{
		if (loopAnime != 0) 
		{
			m_animNo = AnimNo.Loop;
			m_dir = (short)Dir.L;
			// Indexes s_anims by the enum value (2). That entry's cell is 0, the same as entry 8,
			// where the loop then continues.
			var i = s_anims [(int)m_animNo]._INDEX;
			m_mesh.uv = _GetTextureUV (i, line);
			SetFlip (Dir.L);
			frame = 32;
			// Entry 8 alternates with entry 9 every 32 frames.
			m_animIndex = 8;
			m_animFrame = frame;
		}
		else
		{
			m_animNo = AnimNo.Dummy;
			m_dir = (short)Dir.L;
			m_mesh.uv = _GetTextureUV (0, line);
			SetFlip (Dir.L);
			m_animIndex = 0;
			m_animFrame = frame;
		}
	}

	/// <summary>
	/// スプライトの反転指定。
	/// </summary>
	/// <param name="i_dir">I_dir.</param>
	public void SetFlip(Dir i_dir)
	{
		if (i_dir != Dir.N) {
			Vector2 scl = transform.localScale;
			// L keeps the original x scale; R negates it to mirror the sprite.
			scl.x = (i_dir == Dir.L) ? (m_scale.x) : (-m_scale.x);
			transform.localScale = scl;
		}
	}

	/// <summary>
	/// 反転済みか
	/// </summary>
	/// <returns>The flip.</returns>
	public Dir DIR
	{
		get{ return (Dir)m_dir; }
	}

	/// <summary>
	/// 表示テクスチャの切り替え
	/// </summary>
	/// <param name="i_idx">I_idx.</param>
	void _SetUV(int i_idx, Dir i_dir)
	{
		// Re-entering the current entry does not restart the countdown or apply a new flip.
		if (m_animIndex != i_idx) {
			var i = s_anims [i_idx]._INDEX;
			m_mesh.uv = _GetTextureUV (i, line);
			SetFlip (i_dir);
			m_animIndex = i_idx;
			m_animFrame = frame;
            if (m_animNo == AnimNo.Idle)
            {
                // Random.Range on ints excludes the upper bound, so idle frames last 2 to 5 frames
                // longer at random, which puts instances out of step.
                m_animFrame += UnityEngine.Random.Range(2, 6);
            }
		}
	}
		

	/// <summary>
	/// スプライトのUVを得る。
	/// </summary>
	/// <returns>The texture U.</returns>
	/// <param name="i_cellNo">I_cell no.</param>
	/// <param name="i_line">I_line.</param>
	Vector2[] _GetTextureUV(int i_cellNo, int i_line)
	{
        int     sizePatternNo   = (int)sizePtn;
        float   size            = c_sizePatternSize[sizePatternNo];
        float   ux              = size * i_cellNo;
        float   uy              = size * (c_sizePatternKindNum[sizePatternNo] - i_line - 1) + c_sizePatternOfs[sizePatternNo];

        // The corners are listed as (min,min), (max,max), (max,min), (min,max); this order must
        // match the mesh's vertex order.
        return new Vector2[]{
			new Vector2(ux,uy),
            new Vector2(ux + size, uy + size),
            new Vector2(ux + size, uy),
            new Vector2(ux, uy + size),
        };
	}

	private class AnimData
	{
		public short _INDEX;			// UV No
		public short _NEXT;				// 次のアニメーション
		public short _EXT;

		public AnimData(short i_index, short i_next, short i_ext)
		{
			_INDEX = i_index;
			_NEXT = i_next;
			_EXT = i_ext;
		}
	}
}
