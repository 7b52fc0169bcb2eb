namespace BelneLia.APED.Controls64
{
  using System.Collections;
  using System.Windows.Forms;

  /// <summary>
  ///   Represents the Parent control used to resize a Form.
  /// </summary>
  public class ParentControl : IParentControl
  {
    /// <summary>
    ///   The parent control.
    /// </summary>
    private Control myParent;

    /// <summary>
    ///   The level of the parent control.
    /// </summary>
    private int myLevel;

    /// <summary>
    ///   The name of the parent control.
    /// </summary>
    private string myName;

    /// <summary>
    ///   The control collection.
    /// </summary>
    private Control.ControlCollection myControls;

    /// <summary>
    ///   The number of child control in the control collection.
    /// </summary>
    private int myCount;

    /// <summary>
    ///   The sorted list of indexes.
    /// </summary>
    private SortedList myControlIndexs;

    /// <summary>
    ///   The sorted list of locations and sizes.
    /// </summary>
    private SortedList myControlBounds;

    /// <summary>
    ///   The dock resize weight x-axis left.
    /// </summary>
    private double[] myControlLefts;

    /// <summary>
    ///   The dock resize weight x-axis width.
    /// </summary>
    private double[] myControlWidths;

    /// <summary>
    ///   The dock resize weight x-axis right.
    /// </summary>
    private double[] myControlRights;

    /// <summary>
    ///   The dock resize weight y-axis top.
    /// </summary>
    private double[] myControlTops;

    /// <summary>
    ///   The dock resize weight y-axis height.
    /// </summary>
    private double[] myControlHeights;

    /// <summary>
    ///   The dock resize weight y-axis bottom.
    /// </summary>
    private double[] myControlBottoms;

    /// <summary>
    ///   Initializes a new instance of the <see cref="ParentControl"/> class.
    /// </summary>
    public ParentControl()
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="ParentControl"/> class.
    /// </summary>
    /// <param name="parent">
    ///   The parent control.
    /// </param>
    /// <param name="level">
    ///   The level of the parent control.
    /// </param>
    /// <param name="key">
    ///   The key in hash table.
    /// </param>
    public ParentControl(Control parent, int level, string key)
    {
      // Snapshot of the parent and its children when constructed; children added or moved later
      // are not reflected until a new instance is built.
      this.myParent = parent;
      this.myLevel = level;
      this.myName = key;
      this.myControls = parent.Controls;
      // Every weight array is sized from this count, and the loop below fills indices 0 to Count-1
      // in collection order.
      this.myCount = myControls.Count;
      this.myControlIndexs = new SortedList();
      this.myControlBounds = new SortedList();
      this.myControlLefts = new double[myCount];
      this.myControlWidths = new double[myCount];
      this.myControlRights = new double[myCount];
      this.myControlTops = new double[myCount];
      this.myControlHeights = new double[myCount];
      this.myControlBottoms = new double[myCount];
      // Uses Bounds, so the fractions are relative to the full outer size including borders,
      // unlike ChildControl which uses ClientSize. A zero width or height makes every fraction
      // infinite or NaN rather than throwing.
      int parentWidth = this.myParent.Bounds.Width;
      int parentHeight = this.myParent.Bounds.Height;
      int index = 0;
      // The weight arrays are indexed by collection position, while the two sorted lists are keyed
      // by TabIndex and map back to that position.
      foreach (Control control in myControls)
      {
        // SortedList.Add throws ArgumentException if two children share a TabIndex, so each child
        // of this parent needs a distinct TabIndex.
        int tabIndex = control.TabIndex;
        this.myControlIndexs.Add(tabIndex, index);
        this.myControlBounds.Add(tabIndex, control.Bounds);
        // Example: parent width 400, child Left 100 and Width 200 gives left 0.25, width 0.5,
        // right 0.25; the three always sum to 1.
        this.myControlLefts[index] = (double)control.Left / parentWidth;
        this.myControlWidths[index] = (double)control.Width / parentWidth;
        // The right margin is what is left of the parent width past the child's right edge; it is
        // negative if the child overhangs the parent.
        this.myControlRights[index] = (double)(parentWidth - control.Left - control.Width) / parentWidth;
        this.myControlTops[index] = (double)control.Top / parentHeight;
        this.myControlHeights[index] = (double)control.Height / parentHeight;
        // Top, height and bottom fractions likewise sum to 1 for each child.
        this.myControlBottoms[index] = (double)(parentHeight - control.Top - control.Height) / parentHeight;
        index++;
      }
    }

    /// <summary>
    ///   Gets or sets the parent control.
    /// </summary>
    public Control Parent
    {
      get
      {
        return this.myParent;
      }

      set
      {
        this.myParent = value;
      }
    }

    /// <summary>
    ///   Gets or sets the level of the parent control.
    /// </summary>
    public int Level
    {
      get
      {
        return this.myLevel;
      }

      set
      {
        this.myLevel = value;
      }
    }

    /// <summary>
    ///   Gets or sets the name of parent control.
    /// </summary>
    public string Name
    {
      get
      {
        return this.myName;
      }

      set
      {
        this.myName = value;
      }
    }

    /// <summary>
    ///   Gets or sets the control collection.
    /// </summary>
    public Control.ControlCollection Controls
    {
      get
      {
        return this.myControls;
      }

      set
      {
        this.myControls = value;
      }
    }

    /// <summary>
    ///   Gets or sets the number of child controls.
    /// </summary>
    public int Count
    {
      get
      {
        return this.myCount;
      }

      // Setting Count does not resize the weight arrays; they keep the length taken from the child
      // count at construction.
      set
      {
        this.myCount = value;
      }
    }

    /// <summary>
    ///   Gets or sets the index list.
    /// </summary>
    public SortedList ControlIndexs
    {
      get
      {
        return this.myControlIndexs;
      }

      set
      {
        this.myControlIndexs = value;
      }
    }

    /// <summary>
    ///   Gets or sets the bound list.
    /// </summary>
    public SortedList ControlBounds
    {
      get
      {
        return this.myControlBounds;
      }

      set
      {
        this.myControlBounds = value;
      }
    }

    /// <summary>
    ///   Gets or sets the left resizing weight.
    /// </summary>
    public double[] ControlLefts
    {
      get
      {
        return this.myControlLefts;
      }

      set
      {
        this.myControlLefts = value;
      }
    }

    /// <summary>
    ///   Gets or sets the width resizing weight.
    /// </summary>
    public double[] ControlWidths
    {
      get
      {
        return this.myControlWidths;
      }

      set
      {
        this.myControlWidths = value;
      }
    }

    /// <summary>
    ///   Gets or sets the right resizing weight.
    /// </summary>
    public double[] ControlRights
    {
      get
      {
        return this.myControlRights;
      }

      set
      {
        this.myControlRights = value;
      }
    }

    /// <summary>
    ///   Gets or sets the top resizing weight.
    /// </summary>
    public double[] ControlTops
    {
      get
      {
        return this.myControlTops;
      }

      set
      {
        this.myControlTops = value;
      }
    }

    /// <summary>
    ///   Gets or sets the height resizing weight.
    /// </summary>
    public double[] ControlHeights
    {
      get
      {
        return this.myControlHeights;
      }

      set
      {
        this.myControlHeights = value;
      }
    }

    /// <summary>
    ///   Gets or sets the bottom resizing weight.
    /// </summary>
    public double[] ControlBottoms
    {
      get
      {
        return this.myControlBottoms;
      }

      set
      {
        this.myControlBottoms = value;
      }
    }
  }

  /// <summary>
  ///   Used to resize child controls on a dialog.
  /// </summary>
  public class ChildControl : IChildControl
  {
    /// <summary>
    ///   The name of the child control.
    /// </summary>
    private string myName;

    /// <summary>
    ///   The child control.
    /// </summary>
    private Control myControl;

    /// <summary>
    ///   The x-axis resizing weight.
    /// </summary>
    private double myX;

    /// <summary>
    ///   The y-axis resizing weight.
    /// </summary>
    private double myY;

    /// <summary>
    ///   The width resizing weight.
    /// </summary>
    private double myW;

    /// <summary>
    ///   The height resizing weight.
    /// </summary>
    private double myH;

    /// <summary>
    ///   Initializes a new instance of the <see cref="ChildControl"/> class.
    /// </summary>
    public ChildControl()
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="ChildControl"/> class.
    /// </summary>
    /// <param name="parent">
    ///   The parent control.
    /// </param>
    /// <param name="child">
    ///   The child control.
    /// </param>
    public ChildControl(Control parent, Control child)
    {
      // Fractions are relative to the parent's client area, so borders and caption are excluded.
      // Example: client width 500, child X 50 and Width 250 gives X 0.1 and W 0.5.
      this.myName = child.Name;
      this.myControl = child;
      // A zero client width or height yields infinite or NaN weights instead of an exception.
      int parentWidth = parent.ClientSize.Width;
      int parentHeight = parent.ClientSize.Height;
      this.myX = (double)child.Location.X / parentWidth;
      this.myY = (double)child.Location.Y / parentHeight;
      this.myW = (double)child.Size.Width / parentWidth;
      this.myH = (double)child.Size.Height / parentHeight;
    }

    /// <summary>
    ///   Gets or sets the name of the child control.
    /// </summary>
    public string Name
    {
      get
      {
        return this.myName;
      }

      set
      {
        this.myName = value;
      }
    }

    /// <summary>
    ///   Gets or sets the child control.
    /// </summary>
    public Control Child
    {
      get
      {
        return this.myControl;
      }

      set
      {
        this.myControl = value;
      }
    }

    /// <summary>
    ///   Gets or sets the x-axis resizing weight.
    /// </summary>
    public double X
    {
      get
      {
        return this.myX;
      }

      set
      {
        this.myX = value;
      }
    }

    /// <summary>
    ///   Gets or sets the y-axis resizing weight.
    /// </summary>
    public double Y
    {
      get
      {
        return this.myY;
      }

      set
      {
        this.myY = value;
      }
    }

    /// <summary>
    ///   Gets or sets the width resizing weight.
    /// </summary>
    public double W
    {
      get
      {
        return this.myW;
      }

      set
      {
        this.myW = value;
      }
    }

    /// <summary>
    ///   Gets or sets the height resizing weight.
    /// </summary>
    public double H
    {
      get
      {
        return this.myH;
      }

      set
      {
        this.myH = value;
      }
    }
  }
}
