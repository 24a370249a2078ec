using System.Windows.Forms;

/// <summary>
/// 폴더 선택 대화상자. 선택하면 그 폴더 경로로 콜백, 취소하면 아무것도 안 함.
/// </summary>
public class FileDialog : Singleton<FileDialog>
{
    public delegate void callbackPath(string path);

    public void openDialogFolder(callbackPath callback)
    {
        using (FolderBrowserDialog dialog = new FolderBrowserDialog())
        {
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                callback(dialog.SelectedPath);
            }
        }
    }
}
