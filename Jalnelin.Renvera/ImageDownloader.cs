/*
 * Shows an image fetched from a URL in a PictureBox, with a default image in its place until the
 * download finishes or if it fails. Start turns the URL's last path segment into a file name in a
 * shared temp directory. A background thread downloads that file only if it is not there yet,
 * scales it to fit the requested size, and hands the bitmap to the picture box's UI thread.
 * _imageFileName always holds the latest requested file, so a finished download for an older
 * request is thrown away. _downloadedImage owns the bitmap being shown, and it is disposed
 * whenever it is replaced, restored to the default or orphaned by the picture box's disposal.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace Jalnelin.Renvera
{
  public class ImageDownloader : IDisposable
  {
    private PictureBox _picBox = null;
    private string _imageFileName = "";
    private string _imageServerPath = "";
    private Image _defaultImage = null;
    private Bitmap _downloadedImage = null;
    private Size _imageSize;
    private bool _disposed = false;

    /// <summary>
    /// picBox.Size is read before any null check, so this overload needs a non-null picture box;
    /// the other constructor accepts null.
    /// </summary>
    public ImageDownloader(Image defaultImage, PictureBox picBox) : this(defaultImage, picBox, picBox.Size)
    {
    }

    /// <summary>
    /// size is the bounding box the image is scaled to fit; the aspect ratio is kept, so the result
    /// may be smaller in one dimension.
    /// </summary>
    public ImageDownloader(Image defaultImage, PictureBox picBox, Size size)
    {
      _imageSize = size;
      Init(defaultImage, picBox);
    }

    private void Init(Image defaultImage, PictureBox picBox)
    {
      _picBox = picBox;
      _defaultImage = defaultImage;
      if (_picBox != null)
      {
        // Lets the downloader drop the control and its bitmap when the control goes away, so later
        // downloads and restores become no-ops.
        _picBox.Disposed += new EventHandler(PicBox_Disposed);
      }
      // A failure here is swallowed; a later download into the missing directory then throws and
      // the default image is restored.
      try
      {
        string temp = TempDir;
        if (!Directory.Exists(temp))
        {
          Directory.CreateDirectory(temp);
        }
      }
      catch (Exception){ } // ignore errors
    }

    ~ImageDownloader()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      // the finalizer leaves the picture box and the images to their own owners
      if(!this._disposed && disposing)
      {
        if (_picBox != null)
        {
          // The image is detached before it is disposed, so the control never holds a disposed
          // image.
          Image img = _picBox.Image;
          _picBox.Image = null;
          if (img != null)
          {
            img.Dispose();
            img = null;
          }
        }
        if (_defaultImage != null)
        {
          _defaultImage.Dispose();
          _defaultImage = null;
        }
        if (_downloadedImage != null)
        {
          _downloadedImage.Dispose();
          _downloadedImage = null;
        }
      }
      _disposed = true;
    }

    public void Start(string url, bool forceUpdate)
    {
      // An empty URL shows the default image without starting any thread.
      if(url.Length == 0)
      {
        RestoreDefault();
        return;
      }
      try
      {
        _imageServerPath = url;
        Uri picUri = new Uri(url, true);
        string[] parts = picUri.Segments;
        if (parts.Length == 0)
        {
          RestoreDefault();
          return;
        }
        _imageFileName = TempDir + parts[parts.Length - 1];
        // Deleting the cached file makes the thread download again; without a picture box nothing
        // is deleted.
        if (forceUpdate && _picBox != null)
        {
          RestoreDefault();
          File.Delete(_imageFileName);
        }
        // each download gets its own paths, so a later Start doesn't change an earlier one's
        Thread t = new Thread(new ParameterizedThreadStart(DownloadImage));
        // A background thread does not keep the process alive at exit.
        t.IsBackground = true;
        t.Start(new string[] { _imageServerPath, _imageFileName });
      }
      catch(Exception){ RestoreDefault(); }
    }

    private void DownloadImage(object paths)
    {
      string imageServerPath = ((string[])paths)[0], imageFileName = ((string[])paths)[1];
      if (imageFileName.Length == 0 || imageServerPath.Length == 0 || _picBox == null)
      {
        RestoreDefault();
        return;
      }

      try
      {
        // An existing file counts as a cache hit and is not fetched again.
        FileInfo f = new FileInfo(imageFileName);
        if (!f.Exists)
        {
          using (WebClient wc = new WebClient())
          {
            wc.DownloadFile(imageServerPath, imageFileName);
          }
        }

        // Decoding and scaling run on the worker thread, so the UI does not wait on them.
        Bitmap bmp = ResizeImage(imageFileName, _imageSize);
        // the picture box and the images it shows belong to the windows' thread
        MethodInvoker show = delegate
        {
          // an image that a later Start replaced is not shown
          if (imageFileName != _imageFileName)
          {
            bmp.Dispose();
            return;
          }
          if (_picBox != null && bmp != null)
          {
            _picBox.Image = bmp;
          }
          // The previous bitmap is disposed only after the new one has been assigned to the box.
          if(_downloadedImage != null)
          {
            _downloadedImage.Dispose();
          }
          _downloadedImage = bmp;
        };
        // With no picture box, show runs on the worker thread and only swaps _downloadedImage.
        if (_picBox != null && _picBox.InvokeRequired)
          _picBox.BeginInvoke(show);
        else
          show();
      }
      catch(Exception)
      { 
        RestoreDefault(); 
      }
    }

    /// <summary>
    /// Example: 800x600 into 200x200 gives ratioX 0.25 and ratioY 0.333; the smaller, 0.25, yields
    /// 200x150. The output is 24-bit RGB, so any alpha channel is dropped.
    /// </summary>
    private Bitmap ResizeImage(string filename, Size size)
    {
      Bitmap bmp = new Bitmap(filename);

      // Get the image's original width and height
      int originalWidth = bmp.Width;
      int originalHeight = bmp.Height;

      // To preserve the aspect ratio
      float ratio = 0;
      float ratioX = 0;
      float ratioY = 0;
      ratioX = (float)size.Width / originalWidth;
      ratioY = (float)size.Height / originalHeight;
      // Use whatever multiplier is the smaller one
      if (ratioY < ratioX)
      {
        ratio = ratioY;
      }
      else
      {
        ratio = ratioX;
      }
      // Now we can get the new height and width
      int newWidth = (int)(originalWidth * ratio);
      int newHeight = (int)(originalHeight * ratio);

      // Create a new bitmap image for the output
      Bitmap output = new Bitmap(newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
      // Preserve the resolution
      output.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);

      // Create a graphic object
      Graphics g = Graphics.FromImage(output);
      // Set the interpolation mode to HighQualityBicubic
      g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      // Draw the image
      g.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, newWidth, newHeight), new System.Drawing.Rectangle(0, 0, originalWidth, originalHeight), GraphicsUnit.Pixel);
      g.Dispose();

      // Disposing the bitmap loaded from the file releases GDI+'s lock on that file, so it can
      // later be deleted.
      bmp.Dispose();

      return output;
    }

    /// <summary>
    /// Can be called from any thread; off the UI thread it queues itself there with BeginInvoke and
    /// returns. Errors are swallowed.
    /// </summary>
    public void RestoreDefault()
    {
      try
      {
        if (_picBox != null && _picBox.InvokeRequired)
        {
          _picBox.BeginInvoke(new MethodInvoker(RestoreDefault));
          return;
        }
        if (_picBox != null)
        {
          _picBox.Image = _defaultImage;
          if (_downloadedImage != null)
          {
            _downloadedImage.Dispose();
            _downloadedImage = null;
          }
        }
      }
      catch (Exception) { } // ignore errors
    }

    private void PicBox_Disposed(object sender, EventArgs e)
    {
      // Clearing the field turns later shows and restores into no-ops.
      _picBox = null;
      if (_downloadedImage != null)
      {
        _downloadedImage.Dispose();
        _downloadedImage = null;
      }
    }

    /// <summary>
    /// One directory under common application data, shared by every instance; the trailing
    /// separator lets callers append a file name directly.
    /// </summary>
    public static string TempDir
    {
      get
      {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "jalnelin.com", "renvera", "Images") + Path.DirectorySeparatorChar;
      }
    }

    /// <summary>
    /// Files are deleted one by one, so a locked file doesn't stop the rest; subdirectories are
    /// left, and a missing directory is ignored.
    /// </summary>
    public static void ClearTempDir()
    {
      try
      {
        string[] files = Directory.GetFiles(ImageDownloader.TempDir);
        foreach (string file in files)
        {
          try
          {
            File.Delete(file);
          }
          catch (Exception) { }
        }
      }
      catch (Exception) { }
    }
  }
}
