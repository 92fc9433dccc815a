/*
 * Holds the settings of an elevation grid: its size in vertices along each axis, the spacing
 * between vertices, the elevations file name, a vertical-axis flip flag and an elevation scale.
 * The properties read and write their fields directly, with no checks and no defaults beyond zero,
 * null and false.
 */
using System.Windows.Forms;

namespace DropTeamEditor
{
	public class ElevationData
	{
        private int mWidthVertices;
        private int mHeightVertices;
        private float mVertexSpacing;


        private string mElevationsFilename;
        private bool mFlipVerticalAxis;

        private float mElevationScale;

        public int WidthVertices { get { return mWidthVertices; } set { mWidthVertices = value; } }
        public int HeightVertices { get { return mHeightVertices; } set { mHeightVertices = value; } }
        public float VertexSpacing { get { return mVertexSpacing; } set { mVertexSpacing = value; } }
        public string ElevationsFilename { get { return mElevationsFilename; } set { mElevationsFilename = value ; } }
        public bool FlipVerticalAxis { get { return mFlipVerticalAxis; } set { mFlipVerticalAxis = value; } }
        public float ElevationScale { get { return mElevationScale; } set { mElevationScale = value; } }
    }
}
