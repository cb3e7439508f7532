/*
 * Slices a horizontal strip of square parameter-state icons into separate images and hands out
 * copies by enum index. The strip can come from a file under the configuration data path, passed
 * to the second constructor. If no list is loaded by the time GetIcon first runs, the strip comes
 * from the bridge's resource manager instead. LoadIconSet checks the strip's shape and icon count
 * before cutting and returns null on any mismatch; GetIcon then falls back to the common empty
 * image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using static ZenbeFen.Frameworks.GenericUI.Data.Resources.GuiResources;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
  public class GuiIconManager : IGuiIconManager
  {
    private readonly IDtmBridge _DtmBridge;
    /// <summary>
    /// Stays null until a strip loads successfully, and while it is null every GetIcon call retries
    /// the resource load.
    /// </summary>
    private List<Image> _ParameterStateIcons;

    public GuiIconManager(IDtmBridge dtmBridge)
    {
      DbC.RequireParameterNotNull(dtmBridge);
      _DtmBridge = dtmBridge;
      _ParameterStateIcons = null;
    }

    public GuiIconManager(IDtmBridge dtmBridge, string relativeFilePath):
      this(dtmBridge)
    {
      // A null or empty path, a missing file or a load exception all leave the list null, so icons
      // then come from the resources on first use.
      if(!string.IsNullOrEmpty(relativeFilePath))
      {
        var fullFilePath = Path.Combine(_DtmBridge.GuiConfiguration.ConfigurationDataPath, relativeFilePath);
        try
        {
          if(File.Exists(fullFilePath))
          {
            var image = Image.FromFile(fullFilePath);
            _ParameterStateIcons = LoadIconSet(image, 9);
            Log.Info(this, $"Loaded icon set from '{fullFilePath}'");
          }
          else 
          {
            Log.Error(this, $"Could not find icon set '{fullFilePath}'");
          }
        }
        catch(Exception error)
        {
          _ParameterStateIcons = null;
          Log.Error(this, $"It was not possible to load the icon set from '{fullFilePath}'. An exception occurred: {error.Message}", error);
        }
      }
    }

    public Image GetIcon(ParameterStateIcons icon)
    {
      Image result;
      if(_ParameterStateIcons == null)
      {
        var iconSet = _DtmBridge.ResourceManager.GetImage(Images.DtmParameterState.IconSet);
        _ParameterStateIcons = LoadIconSet(iconSet, 9);
      }
      // Indices past the loaded count, or a set that failed to load, get the common empty image
      // instead.
      if(_ParameterStateIcons != null && _ParameterStateIcons.Count > (int)icon)
      {
        result = _ParameterStateIcons[(int)icon];
        // Returning a clone lets callers dispose or alter their image without touching the cached
        // slice.
        result = (Image)result.Clone();
      }
      else
      {
        result = _DtmBridge.ResourceManager.GetImage(Images.Common.Empty);
        Log.Error(this, "It was not possible to deliver an expected image as the index was out of bounds.");
      }
      return result;
    }

    private static List<Image> LoadIconSet(Image image, int numberOfExpectedImages)
    {
      List<Image> result = null;

      // Checks run in order: the height must be non-zero and divide the width, then the quotient
      // must equal the expected count. For example, 144x16 yields 9 icons, 150x16 fails the
      // proportion check, and 160x16 yields 10 and fails the count check.
      if(image == null)
      {
        Log.Error("GuiIconManager.LoadIconSet", "Could load an icon set as the passed image is empty.");
      }
      else if(image.Height == 0 || (image.Width % image.Height != 0)) // Must not happen.
      {
        Log.Error("GuiIconManager.LoadIconSet", "The provided image does not have the expected propotions.");
      }
      else if((image.Width / image.Height) != numberOfExpectedImages)
      {
        Log.Error("GuiIconManager.LoadIconSet", string.Format("The provided image does include the number of expected icons (Expected={0}|Included={1}).", numberOfExpectedImages, (image.Width / image.Height)));
      }
      else
      {
        result = new List<Image>();
        var bitmap = new Bitmap(image);
        var imagesContribution = bitmap.Width / bitmap.Height;
        for(var i = 0; i < imagesContribution; i++) 
        {
          // Slice i is the square of side Height starting at x = i * Height, so in a strip 16
          // pixels high, slice 2 covers x 32 to 47.
          var cropArea = new Rectangle(new Point(i * bitmap.Height, 0), new Size(bitmap.Height, bitmap.Height));
          var croppedImage = CropImage(bitmap, cropArea);
          result.Add(croppedImage);
        }
      }

      return result;
    }

    private static Image CropImage(Bitmap source, Rectangle section)
    {
      return source.Clone(new Rectangle(section.X, section.Y, section.Width, section.Height), source.PixelFormat);
    }
  }
}
