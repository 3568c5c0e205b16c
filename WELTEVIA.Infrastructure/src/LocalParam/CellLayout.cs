/*
 * Describes how a grid of video cells is split into windows. A CellLayoutConfig holds a Row by Col
 * grid and a list of CellBlocks, and each block's points are grid positions that merge into one
 * larger window. The config is saved to XML and read back through VSBase.Helper. CellLayoutPrefabs
 * builds fixed presets. In each preset, the number in the name equals Row times Col, minus the
 * cells inside blocks, plus one per block.
 */
using System.Collections.Generic;
using System.Drawing;
using VSBase;

namespace WELTEVIA.Infrastructure.LocalParam
{
    /// <summary>
    /// Cells not listed in any block stay as single windows. With no blocks, the layout has Row
    /// times Col windows.
    /// </summary>
    [System.Serializable]
    public class CellLayoutConfig
    {
        private int _row;
        private int _col;

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public int Col
        {
            get { return _col; }
            set { _col = value; }
        }

        public List<CellBlock> Blocks
        {
            get { return _blocks; }
            set { _blocks = value; }
        }

        /// <summary>
        /// Initialized so a new config has an empty block list rather than null.
        /// </summary>
        private List<CellBlock> _blocks = new List<CellBlock>();

        public void Save(string fileName)
        {
            // Writes this whole object, including blocks and their points, to the given XML file.
            VSBase.Helper.SerializeToXml(this, fileName);
        }
        /// <summary>
        /// Returns a new object read from the file. It does not fill in the instance it is called
        /// on, so callers must use the returned value.
        /// </summary>
        public CellLayoutConfig Load(string xmlFile)
        {
            return VSBase.Helper.DeserializeXml<CellLayoutConfig>(xmlFile);

        }
    }

    /// <summary>
    /// A set of grid points shown as one merged window.
    /// </summary>
    public class CellBlock
    {
        private bool _placed;
        private List<Point> _items = new List<Point>();

        /// <summary>
        /// Runtime-only flag that is not written to XML, so it reads false on every loaded block.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Placed
        {
            get { return _placed; }
            set { _placed = value; }
        }

        public List<Point> Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
    /// <summary>
    /// 预设布局
    /// </summary>
    public static class CellLayoutPrefabs
    {

        /// <summary>
        /// A 1 by 2 grid with no merges gives 2 windows.
        /// </summary>
        public static CellLayoutConfig Win2
        {
            get
            {
                
                return new CellLayoutConfig { Row = 1, Col = 2 };
            }
        }

        public static CellLayoutConfig Win3
        {
            get
            {
                // 2 by 2 = 4 cells. Merging the two points of b1 into one window gives 4 - 2 + 1 =
                // 3.
                CellLayoutConfig config = new CellLayoutConfig { Row = 2, Col = 2 };
                CellBlock b1 = new CellBlock();
                b1.Items.Add(new Point(0, 0));
                b1.Items.Add(new Point(0, 1));
                config.Blocks.Add(b1);
                return config;
            }
        }
        public static CellLayoutConfig Win5
        {
            get
            {
                // 3 by 3 = 9 cells. Two blocks of 3 merge into 2 windows, giving 9 - 6 + 2 = 5.
                CellLayoutConfig config = new CellLayoutConfig { Row = 3, Col = 3};
                CellBlock b1 = new CellBlock();
                b1.Items.Add(new Point(0, 0));
                b1.Items.Add(new Point(0, 1));
                b1.Items.Add(new Point(0, 2));
                config.Blocks.Add(b1);

                CellBlock b2 = new CellBlock();
                b2.Items.Add(new Point(1, 0));
                b2.Items.Add(new Point(1, 1));
                b2.Items.Add(new Point(1, 2));
                config.Blocks.Add(b2);

                return config;
            }
        }
        public static CellLayoutConfig Win6
        {
            get
            {
                // 3 by 3 = 9 cells. One block of 4 gives 9 - 4 + 1 = 6.
                CellLayoutConfig config = new CellLayoutConfig { Row = 3, Col = 3}; 
                CellBlock b1 = new CellBlock();
                b1.Items.Add(new Point(0, 0));
                b1.Items.Add(new Point(0, 1));
                b1.Items.Add(new Point(1, 0));
                b1.Items.Add(new Point(1, 1));
                config.Blocks.Add(b1);
                return config;
            }
        }
        public static CellLayoutConfig Win7
        {
            get
            {
                // 4 by 4 = 16 cells. Three separate blocks of 4 give 16 - 12 + 3 = 7. The variable
                // b1 is reused, but each block is a new object.
                CellLayoutConfig config = new CellLayoutConfig { Row = 4, Col = 4 };
                CellBlock b1 = new CellBlock();
                b1.Items.Add(new Point(0, 0));
                b1.Items.Add(new Point(0, 1));
                b1.Items.Add(new Point(1, 0));
                b1.Items.Add(new Point(1, 1));
                config.Blocks.Add(b1);
                
                b1 = new CellBlock();
                b1.Items.Add(new Point(0, 2));
                b1.Items.Add(new Point(0, 3));
                b1.Items.Add(new Point(1, 2));
                b1.Items.Add(new Point(1, 3));
                config.Blocks.Add(b1);

             
                b1 = new CellBlock();
                b1.Items.Add(new Point(2, 2));
                b1.Items.Add(new Point(2, 3));
                b1.Items.Add(new Point(3, 2));
                b1.Items.Add(new Point(3, 3));
                config.Blocks.Add(b1);

                return config;
            }
        }

        public static CellLayoutConfig Win8
        {
            get
            {
                // 4 by 4 = 16 cells. One block of 9 gives 16 - 9 + 1 = 8.
                CellLayoutConfig config = new CellLayoutConfig { Row = 4, Col = 4 };

                CellBlock b1 = new CellBlock();
                b1.Items.Add(new Point(0, 0));
                b1.Items.Add(new Point(0, 1));
                b1.Items.Add(new Point(0, 2));
                b1.Items.Add(new Point(1, 0));
                b1.Items.Add(new Point(1, 1));
                b1.Items.Add(new Point(1, 2));
                b1.Items.Add(new Point(2, 0));
                b1.Items.Add(new Point(2, 1));
                b1.Items.Add(new Point(2, 2));
                config.Blocks.Add(b1);

                return config;
            }
        }

        public static CellLayoutConfig Win10
        {
            get
            {
                // 4 by 4 = 16 cells. Two blocks of 4 give 16 - 8 + 2 = 10.
                CellLayoutConfig config = new CellLayoutConfig { Row = 4, Col = 4 };
                CellBlock b1 = new CellBlock();
                b1.Items.Add(new Point(0, 0));
                b1.Items.Add(new Point(0, 1));
                b1.Items.Add(new Point(1, 0));
                b1.Items.Add(new Point(1, 1));
                config.Blocks.Add(b1);

                b1 = new CellBlock();
                b1.Items.Add(new Point(2, 0));
                b1.Items.Add(new Point(2, 1));
                b1.Items.Add(new Point(3, 0));
                b1.Items.Add(new Point(3, 1));
                config.Blocks.Add(b1);
                return config;
            }
        }

        public static CellLayoutConfig Win13
        {
            get
            {
                // 4 by 4 = 16 cells. One block of 4 gives 16 - 4 + 1 = 13.
                CellLayoutConfig config = new CellLayoutConfig { Row = 4, Col = 4 };

                CellBlock b1 = new CellBlock();
                b1.Items.Add(new Point(1, 1));
                b1.Items.Add(new Point(2, 1));
                b1.Items.Add(new Point(1, 2));
                b1.Items.Add(new Point(2, 2));
                config.Blocks.Add(b1);              
                return config;
            }
        }

        /// <summary>
        /// Plain grid with no blocks, so it has row times col windows. For example, (3, 4) gives
        /// 12.
        /// </summary>
        public static CellLayoutConfig CreateWins(int row,int col)
        {
            return new CellLayoutConfig { Row = row, Col = col };
        }
    }
}
