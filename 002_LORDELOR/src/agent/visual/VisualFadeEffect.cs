/*
 * Fades the holder's TextureColor alpha in or out over time. showEffect snapshots the holder
 * colour, sets the starting alpha, builds and activates a Dynamic over 1 then 0 for fade out (0
 * then 1 for fade in) and calls the start callback. update copies the Dynamic's current value into
 * the alpha on each call until the fade ends. It then restores the snapshot and calls the finish
 * callback. initialize must have set the holder before showEffect runs.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR;
using LORDELOR.common;
	
namespace LORDELOR.agent.visual{
	public class VisualFadeEffect : VisualEffect{
		public delegate void OnStart();
		public delegate void OnFinish();
		
		private Dynamic fade;
		private float speed;
		
		private Color originalColor;
		
		private bool fadeOut;
		public bool FadeOut{
			get{return fadeOut;}
		}
		
		private bool active;
		public bool Active{
			get{return active;}
		}
		
		private OnStart onStartMethod;
		private OnFinish onFinishMethod;
		
		public VisualFadeEffect(float fadeSpeed, bool fadeOut){
			init(fadeSpeed, fadeOut, null, null);
		}
		public VisualFadeEffect(float fadeSpeed, bool fadeOut, OnStart onStartMethod, OnFinish onFinishMethod){
			init(fadeSpeed, fadeOut, onStartMethod, onFinishMethod);
		}
		
		private void init(float fadeSpeed, bool fadeOut, OnStart onStartMethod, OnFinish onFinishMethod){
			speed = fadeSpeed;
			this.fadeOut = fadeOut;
			active = false;
			this.onStartMethod = onStartMethod;
			this.onFinishMethod = onFinishMethod;
		}
		
		public override void reset(){
			base.reset();
			if(fade != null){
				fade.reset(true);
			}
			active = false;
		}
		
		public override void update(GameTime gameTime){
			base.update(gameTime);
			if(active){
				fade.update(gameTime);
				if(fade.IsEnded){
					active = false;
					holder.TextureColor = UtilClone.clone(originalColor);
					if(onFinishMethod != null) onFinishMethod();
				}
				// Also runs on the finishing update, so the restored colour keeps its RGB but
				// takes its alpha from the fade's current value.
				holder.TextureColor = new Color(holder.TextureColor.R, holder.TextureColor.G, holder.TextureColor.B, (byte)(fade.Current * 255));
			}
		}
		
		public override void showEffect(){
			base.showEffect();
			originalColor = UtilClone.clone(holder.TextureColor);
			active = true;
			if(fadeOut){
				fade = new Dynamic(Dynamic.Style.Single, new float[]{1.0f, 0.0f}, speed);
				holder.TextureColor = new Color(originalColor.R, originalColor.G, originalColor.B, (byte)255);
			}else{
				fade = new Dynamic(Dynamic.Style.Single, new float[]{0.0f, 1.0f}, speed);
				holder.TextureColor = new Color(originalColor.R, originalColor.G, originalColor.B, (byte)0);
			}
			fade.activate();
			if(onStartMethod != null) onStartMethod();
		}
		
		public override void hideEffect(){
			base.hideEffect();
			active = false;
		}
		
		/// <summary>
		/// The copy gets the same speed, direction and callbacks but no holder, so initialize has
		/// to be called on it before it is shown.
		/// </summary>
		public override VisualEffect clone(){
			VisualFadeEffect clone = new VisualFadeEffect(speed, fadeOut, onStartMethod, onFinishMethod);
			
			return clone;
		}
	}
}
