/*
 * Radio-button control that carries image sources and a line type, and syncs four named buttons in
 * its template to that line type whenever the pointer enters it or it is touched. A touch also
 * opens the template popup named pop and sets UC checked. Each handler detaches the other on first
 * use, so after the first interaction only the mouse path or only the touch path stays active.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Enums.VP;

namespace SoltaRix.Controls;
public partial class LineBox : RadioButton
{
	/// <summary>
	/// The registered name matches the spelling of the wrapper property, and XAML and bindings use
	/// that name to reach the value.
	/// </summary>
	public static readonly DependencyProperty BackSourceProperty = DependencyProperty.Register("BackGroudSource", typeof(ImageSource), typeof(LineBox), new FrameworkPropertyMetadata(null));

	public static readonly DependencyProperty BackDisabledSourceProperty = DependencyProperty.Register("BackGroudDisabledSource", typeof(ImageSource), typeof(LineBox), new FrameworkPropertyMetadata(null));

	public static readonly DependencyProperty BackHoverSourceProperty = DependencyProperty.Register("BackGroudHoverSource", typeof(ImageSource), typeof(LineBox), new FrameworkPropertyMetadata(null));

	public static readonly DependencyProperty CheckedSourceProperty = DependencyProperty.Register("CheckedSource", typeof(ImageSource), typeof(LineBox), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Registered without metadata, so its default is the enum's zero value.
	/// </summary>
	public static readonly DependencyProperty LSLineTypeProperty = DependencyProperty.Register("LSLineType", typeof(VPLineTypeEnum), typeof(LineBox));

	public ImageSource BackGroudSource
	{
		get
		{
			return (ImageSource)GetValue(BackSourceProperty);
		}
		set
		{
			SetValue(BackSourceProperty, value);
		}
	}

	public ImageSource BackGroudDisabledSource
	{
		get
		{
			return (ImageSource)GetValue(BackDisabledSourceProperty);
		}
		set
		{
			SetValue(BackDisabledSourceProperty, value);
		}
	}

	public ImageSource BackGroudHoverSource
	{
		get
		{
			return (ImageSource)GetValue(BackHoverSourceProperty);
		}
		set
		{
			SetValue(BackHoverSourceProperty, value);
		}
	}

	public ImageSource CheckedSource
	{
		get
		{
			return (ImageSource)GetValue(CheckedSourceProperty);
		}
		set
		{
			SetValue(CheckedSourceProperty, value);
		}
	}

	public VPLineTypeEnum LSLineType
	{
		get
		{
			return (VPLineTypeEnum)GetValue(LSLineTypeProperty);
		}
		set
		{
			SetValue(LSLineTypeProperty, value);
		}
	}

	public LineBox()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Template parts are found by name, so this needs the template applied. A line type outside
	/// the four cases leaves every button unchanged.
	/// </summary>
	private void UpdateElements()
	{
		ToolBarAIRadioBtn toolBarAIRadioBtn = base.Template.FindName("LineBtn", this) as ToolBarAIRadioBtn;
		ToolBarAIRadioBtn toolBarAIRadioBtn2 = base.Template.FindName("VirtualLineBtn", this) as ToolBarAIRadioBtn;
		ToolBarAIRadioBtn toolBarAIRadioBtn3 = base.Template.FindName("ArrowBtn", this) as ToolBarAIRadioBtn;
		ToolBarAIRadioBtn toolBarAIRadioBtn4 = base.Template.FindName("TwoDirectionArrowBtn", this) as ToolBarAIRadioBtn;
		switch (LSLineType)
		{
		case VPLineTypeEnum.Line:
			toolBarAIRadioBtn.IsChecked = true;
			break;
		case VPLineTypeEnum.VirtualLine:
			toolBarAIRadioBtn2.IsChecked = true;
			break;
		case VPLineTypeEnum.Arrow:
			toolBarAIRadioBtn3.IsChecked = true;
			break;
		case VPLineTypeEnum.TwoDirectionArrow:
			toolBarAIRadioBtn4.IsChecked = true;
			break;
		}
	}

	private void UC_MouseEnter(object sender, MouseEventArgs e)
	{
		// With the touch handler removed here, later touches no longer open the popup.
		UC.TouchDown -= UC_TouchDown;
		UpdateElements();
	}

	private void UC_TouchDown(object sender, TouchEventArgs e)
	{
		// In the same way, the mouse-enter handler is removed after the first touch.
		UC.MouseEnter -= UC_MouseEnter;
		(base.Template.FindName("pop", this) as Popup).IsOpen = true;
		UpdateElements();
		UC.IsChecked = true;
	}
}
