/*
 * A button that carries a checked state plus icon identifiers for the checked and unchecked looks;
 * a click toggles the state when SwitchIsCheckedOnClick is true. This class only stores the two
 * icon ids, and nothing shown here reads them.
 */
using System.Windows;
using System.Windows.Controls;
using JetBrains.UI.Icons;


namespace JetBrains.dotTrace.VS.Product.View.controls
{
  // ReSharper disable InconsistentNaming

  public class ImageButton : Button
  {
    public static readonly DependencyProperty SwitchIsCheckedOnClickProperty = DependencyProperty.Register("SwitchIsCheckedOnClick", typeof(bool), typeof(ImageButton), new PropertyMetadata(false));
    /// <summary>
    /// IsChecked binds two-way by default, so a toggled value flows back to a bound source property
    /// without setting Mode.
    /// </summary>
    public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(ImageButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty CheckedIconIdProperty = DependencyProperty.Register("CheckedIconId", typeof(IconId), typeof(ImageButton), new PropertyMetadata(null));
    public static readonly DependencyProperty UncheckedIconIdProperty = DependencyProperty.Register("UncheckedIconId", typeof(IconId), typeof(ImageButton), new PropertyMetadata(null));

    public bool SwitchIsCheckedOnClick
    {
      get { return (bool)GetValue(SwitchIsCheckedOnClickProperty); }
      set { SetValue(SwitchIsCheckedOnClickProperty, value); }
    }

    public bool IsChecked
    {
      get { return (bool)GetValue(IsCheckedProperty); }
      set { SetValue(IsCheckedProperty, value); }
    }

    public IconId CheckedIconId
    {
      get { return (IconId) GetValue(CheckedIconIdProperty); }
      set { SetValue(CheckedIconIdProperty, value); }
    }

    public IconId UncheckedIconId
    {
      get { return (IconId) GetValue(UncheckedIconIdProperty); }
      set { SetValue(UncheckedIconIdProperty, value); }
    }

    protected override void OnClick()
    {
      // Toggling before base.OnClick means Click handlers and the Command already see the new
      // state: with IsChecked false, a click sets it true and only then raises Click.
      if (SwitchIsCheckedOnClick)
        IsChecked = !IsChecked;
      base.OnClick();
    }
  }

  // ReSharper restore InconsistentNaming
}
