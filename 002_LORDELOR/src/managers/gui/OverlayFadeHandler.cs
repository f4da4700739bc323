/*
 * Holds running OverlayFade objects: update advances each and removes those that report IsEnded,
 * draw renders the rest in insertion order, and fade adds one and starts it unless start is false.
 */
using System.Linq;

using Microsoft.Xna.Framework;

namespace LORDELOR.managers.gui
{
	public class OverlayFadeHandler
	{
		public System.Collections.Generic.List<OverlayFade> OverlayFades;
		
		public OverlayFadeHandler()
		{
			OverlayFades = new System.Collections.Generic.List<OverlayFade>();
		}
		
		public void update(GameTime gameTime)
		{
			// Walking backwards keeps RemoveAt from skipping the fade after a removed one.
			for(int i=OverlayFades.Count - 1;i>=0;i--)
			{
				OverlayFades.ElementAt(i).update(gameTime);
				if(OverlayFades.ElementAt(i).IsEnded)
				{
					OverlayFades.RemoveAt(i);
				}
			}
		}
		public void draw(GameTime gameTime)
		{
			foreach(OverlayFade overlayFade in OverlayFades)
			{
				overlayFade.draw(gameTime);
			}
		}
		
		public void fade(OverlayFade overlayFade)
		{
			fade(overlayFade,true);
		}
		public void fade(OverlayFade overlayFade,bool start)
		{
			OverlayFades.Add(overlayFade);
			if(start)
			{
				overlayFade.fade();
			}
		}
	}
}
