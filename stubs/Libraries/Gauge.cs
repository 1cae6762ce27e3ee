// Stand-in for the gauge control that the toolbox window's system monitor shows its readings in
// (CPU, memory, secondary load, temperature). The original library is not to be had here. The
// code sets and reads its Value through the ProgressBar helpers, so this plain stand-in is a
// ProgressBar that keeps a value between 0 and 100; it draws as one.
public class Gauge : System.Windows.Forms.ProgressBar
{
}
