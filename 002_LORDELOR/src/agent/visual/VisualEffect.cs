/*
 * Base for effects attached to a Visual. initialize stores the holder, and showEffect calls
 * hideEffect, which calls reset, before setting show, so overrides clear their state first. clone
 * copies only the holder.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR;
using LORDELOR.common;
	
namespace LORDELOR.agent.visual{
	public class VisualEffect{
		protected Visual holder;
		
		private bool show;
		public bool Show{
			get{return show;}
		}
		
		public Vector2 Offset = Vector2.Zero;
		
		public VisualEffect(){
			show = false;
		}
		
		public virtual void initialize(Visual holder){
			this.holder = holder;
		}
		
		public virtual void update(GameTime gameTime){
			
		}
		
		public virtual void draw(GameTime gameTime){
			
		}
		
		public virtual void showEffect(){
			hideEffect();
			show = true;
		}
		
		public virtual void hideEffect(){
			reset();
		}
		
		public virtual void reset(){
			show = false;
		}
		
		public virtual VisualEffect clone(){
			VisualEffect clone = new VisualEffect();
			
			clone.holder = holder;
			
			return clone;
		}
	}
}
