/*
 * Implements IScreen for a single monitor by treating the primary work area as the whole screen.
 * Full-screen sizing fills that area from its top-left corner, and dragging a maximised window
 * snaps it to the left, centre or right depending on where the pointer is.
 */
using System.Windows;

namespace SoltaRix.Services
{
    public class SingleSrceen: IScreen
	{
		public Rect GetWindowInScreen(Window window)
		{
			return new Rect(0, 0, SystemParameters.WorkArea.Width, SystemParameters.WorkArea.Height);
		}

		public void SetWindowToFullScreen(Window window)
		{
			Rect rect = GetWindowInScreen(window);
			window.Left = 0;
			window.Top = 0;
			window.Width = rect.Width;
			window.Height = rect.Height;
		}
		/// <summary>
		/// 窗体全屏时，拖动窗体顶部栏时，必须切换屏幕，目前是通过
		/// 判断鼠标投影到屏幕的位置，来判断是否满足窗体切换屏幕的条件
		/// 但是会带来一个问题就是，当多屏非全屏并且所有屏幕的高宽都一样时，
		/// 长时间点击顶部栏会拖动的窗体会在各个屏幕之间跳跃。
		/// </summary>
		/// <param name="window"></param>
		public void MultiDragMoveWhenMaximized(Window window, Point mousePoint){
			Rect screenRect = GetWindowInScreen(window);
			double totalScreenWidth = screenRect.Width;
			// Thresholds are 30% and 60% of the width: with a 1920-wide work area, a pointer at X
			// 800 lies between 576 and 1152, so the window is centred at Left = (1920 - Width) /
			// 2.
			if(totalScreenWidth* 0.3 > mousePoint.X){
				window.Left = 0;
				window.Top = 0;
			}else if(totalScreenWidth * 0.3 * 2 > mousePoint.X){
				window.Top = 0;
				window.Left =( screenRect.Width- window.Width) / 2;
			}else{
				window.Top = 0;
				window.Left = screenRect.Width - window.Width;
			}
		}
	}
}
