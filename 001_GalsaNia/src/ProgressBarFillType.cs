/// <summary>
/// How a progress bar shows progress: by scaling or by an image fill.
/// </summary>
public enum ProgressBarFillType
{
    Scale,
    FillImage
}
