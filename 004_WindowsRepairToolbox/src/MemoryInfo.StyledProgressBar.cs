/*
 * Holds an immutable pair of free and total memory values with value equality, and defines a
 * progress bar that adds a style bit to its native window. The pair compares, hashes and formats
 * both fields together. The bar alters the creation parameters whenever the base control reads
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

internal sealed class MemoryInfo<T0, T1>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly T0 freePhysicalMemory;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly T1 totalVisibleMemorySize;

  public T0 FreePhysicalMemory
  {
    get
    {
      return this.freePhysicalMemory;
    }
  }

  public T1 TotalVisibleMemorySize
  {
    get
    {
      return this.totalVisibleMemorySize;
    }
  }

  [DebuggerHidden]
  public MemoryInfo(T0 FreePhysicalMemory, T1 TotalVisibleMemorySize)
  {
    this.freePhysicalMemory = FreePhysicalMemory;
    this.totalVisibleMemorySize = TotalVisibleMemorySize;
  }

  [DebuggerHidden]
  public override bool Equals(object value)
  {
    MemoryInfo<T0, T1> other = value as MemoryInfo<T0, T1>;
    // Checks for the same instance first; other is null when value is null or of another type, so
    // that case returns false.
    if (this == other)
      return true;
    if (other == null)
      return false;
    if (!EqualityComparer<T0>.Default.Equals(this.freePhysicalMemory, other.freePhysicalMemory))
      return false;
    return EqualityComparer<T1>.Default.Equals(this.totalVisibleMemorySize, other.totalVisibleMemorySize);
  }

  [DebuggerHidden]
  public override int GetHashCode()
  {
    // Seeds a fixed value, then folds in each field's hash in order with the same multiplier;
    // unchecked lets overflow wrap instead of throwing, so equal pairs give equal hashes.
    return unchecked((869779710 * -1521134295 + EqualityComparer<T0>.Default.GetHashCode(this.freePhysicalMemory)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(this.totalVisibleMemorySize));
  }

  [DebuggerHidden]
  public override string ToString()
  {
    T0 free = this.freePhysicalMemory;
    T1 total = this.totalVisibleMemorySize;
    // A null field is passed as a null argument, which string.Format renders as empty text.
    return MemoryInfo<T0, T1>.FormatWith(null, Module.bp<string>(2974412975U), new object[2]
    {
      free != null ? free.ToString() : null,
      total != null ? total.ToString() : null
    });
  }

  internal static string FormatWith(IFormatProvider fp, string format, object[] args)
  {
    return string.Format(fp, format, args);
  }
}

public class StyledProgressBar : ProgressBar
{
  protected override CreateParams CreateParams
  {
    get
    {
      CreateParams createParams = base.CreateParams;
      // ORs the bit into the existing style so the base control's styles are kept.
      StyledProgressBar.SetStyle(createParams, StyledProgressBar.GetStyle(createParams) | 4);
      return createParams;
    }
  }

  public StyledProgressBar()
  {
  }

  internal static int GetStyle(CreateParams createParams)
  {
    return createParams.Style;
  }

  /// <summary>
  /// CreateParams is a reference type, so this changes the caller's instance in place.
  /// </summary>
  internal static void SetStyle(CreateParams createParams, int style)
  {
    createParams.Style = style;
  }
}
