using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

public partial class CountdownForm : Form
{
    #region 常规

    public CountdownForm()
    {
        InitializeComponent();
    }

    #region 变量

    public static bool IsExitRequested;

    #endregion

    #region 释放

    protected override void Dispose(Boolean disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    #endregion

    #region 设计器

    void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountdownForm));
        buttonOk = new System.Windows.Forms.Button();

        buttonOk.KeyDown += new System.Windows.Forms.KeyEventHandler(buttonOk_KeyDown);

        buttonClose = new System.Windows.Forms.Button();
        countdownTimer = new System.Windows.Forms.Timer(components);
        this.SuspendLayout();

        buttonOk.Font = new System.Drawing.Font(Module.bn<string>(3546966497U), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte)0);
        buttonOk.Location = new System.Drawing.Point(10, 12);
        buttonOk.Name = Module.bo<string>(48191168U);
        buttonOk.Size = new System.Drawing.Size(123, 39);

        buttonOk.TabIndex = 0;
        buttonOk.Text = Module.bm<string>(1100661197U);
        buttonOk.UseVisualStyleBackColor = true;
        buttonOk.Click += new System.EventHandler(buttonOk_Click);

        buttonClose.Font = new System.Drawing.Font(Module.bo<string>(1448458490U), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte)0);
        buttonClose.Location = new System.Drawing.Point(139, 12);
        buttonClose.Name = Module.bl<string>(3379496733U);
        buttonClose.Size = new System.Drawing.Size(123, 39);

        buttonClose.TabIndex = 1;
        buttonClose.Text = Module.bl<string>(4219392786U);
        buttonClose.UseVisualStyleBackColor = true;
        buttonClose.Click += new System.EventHandler(buttonClose_Click);

        buttonClose.KeyDown += new System.Windows.Forms.KeyEventHandler(buttonClose_KeyDown);

        countdownTimer.Interval = 1000;
        countdownTimer.Tick += new System.EventHandler(countdownTimer_Tick);
        
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.AutoScaleDimensions = new SizeF(96F, 96F);
        ClientSize = new Size(273, 62);
        this.Controls.Add(buttonClose);
        this.Controls.Add(buttonOk);
        Icon = ((Icon)(resources.GetObject(Module.bp<string>(2035222581U))));
        MaximizeBox = false;
        MinimizeBox = false;
        this.Name = Module.bo<string>(521459116U);
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = Module.bn<string>(4138876927U);
        Load += new System.EventHandler(CountdownForm_Load);
        Shown += new System.EventHandler(CountdownForm_Shown);

        FormClosing += new System.Windows.Forms.FormClosingEventHandler(CountdownForm_FormClosing);

        FormBorderStyle = FormBorderStyle.FixedSingle;
        AcceptButton = buttonOk;
        this.ResumeLayout(false);
    }

    IContainer components;
    Button buttonOk;
    Button buttonClose;
    Timer countdownTimer;

    #endregion

    #endregion

    #region 属性

    private Int32 timerCounter = 4;

    #endregion
}

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
internal class Resources2
{
    #region 常规

    internal Resources2()
    {
    }

    #region 变量

    static ResourceManager resourceMan;
    static CultureInfo resourceCulture;

    #endregion

    #endregion

    #region 属性

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                resourceMan = new ResourceManager(Module.bp<string>(959025192U), typeof(Resources2).Assembly);
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static Bitmap BitmapResource01
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bn<string>(1201913126U), resourceCulture)));
        }
    }

    internal static Bitmap HideIcon
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bm<string>(775660839U), resourceCulture)));
        }
    }

    internal static Bitmap ShowIcon
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bp<string>(2086683064U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource04
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bm<string>(2024880026U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource05
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bl<string>(3182026929U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource06
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bm<string>(3599099571U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource07
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bm<string>(981042801U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource08
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bp<string>(2368597532U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource09
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bm<string>(1922189045U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource10
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bo<string>(2470194493U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource11
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bl<string>(1597721854U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource12
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bn<string>(2380630515U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource13
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bo<string>(1800508213U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource14
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bo<string>(894187959U), resourceCulture)));
        }
    }

    internal static Bitmap BitmapResource15
    {
        get
        {
            return ((Bitmap)(ResourceManager.GetObject(Module.bp<string>(1062628947U), resourceCulture)));
        }
    }

    #endregion
}
