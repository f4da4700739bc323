/*
 * Steps a sprite-sheet animation along one strip of equally sized frames. FrameSource turns
 * CurrentFrame into a source rectangle by walking from RowOrigin in FrameOrientation, and
 * getSources adds shifted copies for layered rows. update counts Timer down by elapsed
 * milliseconds, advances the frame and ends Single and Times runs. While the row is inactive,
 * update parks it on its end frame and starts any Follower. Rows start inactive, so animate must
 * be called before the row moves at all. Frozen rows ignore animate, resume, loop, unloop and
 * followedBy.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using LORDELOR.common;
	
namespace LORDELOR.agent.visual{
	public class Row{
		/// <summary>
		/// Frozen shows one frame and never runs, Single plays once, Looped repeats, and Times
		/// repeats until the stop traced in update.
		/// </summary>
		public enum AnimationType{
			Frozen,
			Single,
			Looped,
			Times
		}
		
		public string Identifier;
		public int Id;
		public AnimationType CurrentAnimationType;
		public Point RowOrigin;
		/// <summary>
		/// Offsets from the current frame for extra layers; getSources returns one rectangle per
		/// entry, and UsesMultiRows is true when any exist.
		/// </summary>
		public List<Point> MultiRowOffsets;
		public List<Color> MultiRowColors;
		public UtilFlags.Direction FrameOrientation;
		public Point FrameSize;
		public int FrameCount;
		/// <summary>
		/// Milliseconds each frame stays on screen, indexed by frame; the Frozen constructors pass
		/// null here.
		/// </summary>
		public int[] FrameSpeeds;
		/// <summary>
		/// Multiplier applied to a frame speed each time Timer is reloaded; init sets it to 1.
		/// </summary>
		public float FrameLengthFactor;
		public bool UsesMultiRows{
			get{return MultiRowOffsets.Count > 0;}
		}
		/// <summary>
		/// Reversed makes the row ping-pong, forward to the last frame and then back;
		/// currentlyReversed tracks which way it is currently moving.
		/// </summary>
		public bool Reversed;
		private bool currentlyReversed;
		
		public int AnimationTimes;
		public int CurrentAnimationTimes;
		
		public int CurrentFrame;
		public int Timer;
		private bool active;
		public bool Active{
			get {return active;}
		}
		private bool swapped;
		public bool Swapped{
			get {return swapped;}
		}
		
		/// <summary>
		/// Sum of the raw frame speeds; {100,50,50} gives 200.
		/// </summary>
		public int AnimationLength{
			get{
				int length = 0;
				foreach(int frameSpeed in FrameSpeeds){
					length += frameSpeed;
				}
				return length;
			}
		}
		/// <summary>
		/// Scales and rounds each frame separately before summing, matching how update reloads
		/// Timer frame by frame.
		/// </summary>
		public int WeightedAnimationLength{
			get{
				int length = 0;
				foreach(int frameSpeed in FrameSpeeds){
					length += UtilMath.round(frameSpeed * FrameLengthFactor);
				}
				return length;
			}
		}
		/// <summary>
		/// Both flags are cleared at the start of each update and set when a frame changes or a
		/// cycle completes during it.
		/// </summary>
		public bool CycledThisTurn;
		public bool ChangedFrameThisTurn;
		/// <summary>
		/// Started with animate the first time update finds this row inactive, then cleared.
		/// </summary>
		public Row Follower;
		
		/*      Frames	 Speeds		 		
		  Frozen, 1		0
		  Single, X  	index1
		  Looped, X		index1
		  Times,  X		index1
		*/
		
		public Rectangle FrameSource{
			// Right steps +X per frame, Left -X, Up -Y, and any other direction +Y; with origin
			// (0,32), 16x16 frames and frame 2 going Right, the rectangle is (32,32,16,16).
			get {
				if(FrameOrientation == UtilFlags.Direction.Right){
					return new Rectangle(RowOrigin.X + (CurrentFrame * FrameSize.X), RowOrigin.Y, FrameSize.X, FrameSize.Y);
				}else if(FrameOrientation == UtilFlags.Direction.Left){
					return new Rectangle(RowOrigin.X - (CurrentFrame * FrameSize.X), RowOrigin.Y, FrameSize.X, FrameSize.Y);
				}else if(FrameOrientation == UtilFlags.Direction.Up){
					return new Rectangle(RowOrigin.X, RowOrigin.Y - (CurrentFrame * FrameSize.Y), FrameSize.X, FrameSize.Y);
				}else{
					return new Rectangle(RowOrigin.X, RowOrigin.Y + (CurrentFrame * FrameSize.Y), FrameSize.X, FrameSize.Y);
				}
			}
		}
		
		public Row(object identifier, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation){
			init(identifier, AnimationType.Frozen, rowOrigin, frameSize, frameOrientation, 1, null, false, 0);
		}
		public Row(Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation){
			init("", AnimationType.Frozen, rowOrigin, frameSize, frameOrientation, 1, null, false, 0);
		}
		public Row(object identifier, AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, int[] frameSpeeds){
			init(identifier, animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, false, 0);
		}
		public Row(AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, int[] frameSpeeds){
			init("", animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, false, 0);
		}
		public Row(AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, bool reversed, int[] frameSpeeds){
			init("", animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, reversed, 0);
		}
		public Row(AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, bool reversed, int[] frameSpeeds, int animationTimes){
			init("", animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, reversed, animationTimes);
		}
		public Row(object identifier, AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, int[] frameSpeeds, int animationTimes){
			init(identifier, animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, false, animationTimes);
		}
		public Row(object identifier, AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, bool reversed, int[] frameSpeeds, int animationTimes){
			init(identifier, animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, reversed, animationTimes);
		}
		public Row(AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, int[] frameSpeeds, int animationTimes){
			init("", animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, false, animationTimes);
		}
		
		private void init(object identifier, AnimationType animationType, Point rowOrigin, Point frameSize, UtilFlags.Direction frameOrientation, int frameCount, int[] frameSpeeds, bool reversed, int animationTimes){
			// Id comes from an (int) cast of the identifier object when its text is non-empty,
			// otherwise it is -1; the text itself is kept in Identifier.
			Identifier = identifier.ToString();
			if(identifier.ToString() != ""){
				Id = (int)identifier;
			}else{
				Id = -1;
			}
			CurrentAnimationType = animationType;
			RowOrigin = rowOrigin;
			FrameSize = frameSize;
			FrameOrientation = frameOrientation;
			FrameCount = frameCount;
			FrameSpeeds = frameSpeeds;
			FrameLengthFactor = 1.0f;
			CycledThisTurn = false;
			ChangedFrameThisTurn = false;
			Reversed = reversed;
			AnimationTimes = animationTimes;
			MultiRowOffsets = new List<Point>();
			MultiRowColors = new List<Color>();
			
			CurrentFrame = 0;
			// Frozen rows skip reading the first speed, so a null FrameSpeeds only works for them.
			if(CurrentAnimationType != AnimationType.Frozen){
				Timer = frameSpeeds[0];
			}
			active = false;
			
			CurrentAnimationTimes = animationTimes;
			
			currentlyReversed = false;
		}
		
		/// <summary>
		/// Timer drops by the elapsed milliseconds. Each advance reloads it with a positive value,
		/// so the loop body runs at most once per update and any time past zero is dropped.
		/// </summary>
		public void update(GameTime gameTime){
			CycledThisTurn = false;
			ChangedFrameThisTurn = false;
			
			if(active){
				Timer -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
				while(Timer <= 0){
					bool cycled = false;
					// Going past frame 0 while moving backwards lands on frame 1 (frame 0 for
					// single-frame rows), turns forward and counts one cycle. With 4 frames the
					// sequence is 0,1,2,3,3,2,1,0,1.
					if(Reversed && currentlyReversed){
						CurrentFrame--;
						ChangedFrameThisTurn = true;
						if(CurrentFrame < 0){
							CurrentFrame = (FrameCount < 2) ? 0 : 1;
							currentlyReversed = false;
							cycled = true;
						}
					}else{
						CurrentFrame++;
						ChangedFrameThisTurn = true;
						// Going forward past the last frame either turns a reversed row around on
						// that frame, which then shows for a second period, or wraps a plain row
						// to 0 and counts a cycle.
						if(CurrentFrame > FrameCount - 1 && Reversed){
							CurrentFrame = FrameCount - 1;
							currentlyReversed = true;
						}else if(CurrentFrame > FrameCount - 1 && !Reversed){
							CurrentFrame = 0;
							cycled = true;
						}
					}
					
					// Times with AnimationTimes = 2: the first cycle lowers the count to 1 and the
					// second to 0. The third cycle finds it at 0 and stops the row, so three
					// cycles play in all.
					if(cycled){
						CycledThisTurn = true;
						if(CurrentAnimationType == AnimationType.Single || (CurrentAnimationType == AnimationType.Times && CurrentAnimationTimes <= 0)){
							active = false;
						}
						if(CurrentAnimationType == AnimationType.Times && CurrentAnimationTimes > 0){
							CurrentAnimationTimes--;
						}
					}
					if(CurrentFrame < 0){
						CurrentFrame = 0;
					}
					// Reloads with the new frame's weighted speed; a result of zero or less
					// becomes 16 ms so the while loop ends.
					Timer = UtilMath.round(FrameSpeeds[CurrentFrame] * FrameLengthFactor);
					if(Timer <= 0){
						Timer = 16;
					}
				}
			}
			// Runs on every update of an inactive row, including after stop. It snaps the row to
			// its last frame (frame 0 when Reversed) and starts the follower once.
			if(!active){
				if(!Reversed){
					CurrentFrame = FrameCount -1;
				}else{
					CurrentFrame = 0;
				}
				if(Follower != null){
					Follower.animate();
					Follower = null;
				}
			}
		}
		
		/// <summary>
		/// Restarts from frame 0 with the weighted first speed and a full repeat count, whereas
		/// resume only sets active and keeps the current frame and timer.
		/// </summary>
		public void animate(){
			if(CurrentAnimationType != AnimationType.Frozen){
				CurrentFrame = 0;
				Timer = UtilMath.round(FrameSpeeds[0] * FrameLengthFactor);
				active = true;
				CurrentAnimationTimes = AnimationTimes;
				currentlyReversed = false;
			}
		}
		
		/// <summary>
		/// Mirrors the read direction over the same strip by moving the origin to the far end and
		/// flipping the orientation. With origin (0,0), 16 px frames and 4 frames going Right, the
		/// origin becomes (48,0) going Left, so frame 0 reads x 48 and frame 3 reads x 0. A second
		/// call restores the original.
		/// </summary>
		public void swap(){
			if(FrameOrientation == UtilFlags.Direction.Right){
				RowOrigin = new Point(RowOrigin.X + ((FrameCount - 1) * FrameSize.X), RowOrigin.Y);
				FrameOrientation = UtilFlags.Direction.Left;
				swapped = !swapped;
			}else if(FrameOrientation == UtilFlags.Direction.Left){
				RowOrigin = new Point(RowOrigin.X - ((FrameCount - 1) * FrameSize.X), RowOrigin.Y);
				FrameOrientation = UtilFlags.Direction.Right;
				swapped = !swapped;
			}else if(FrameOrientation == UtilFlags.Direction.Down){
				RowOrigin = new Point(RowOrigin.X, RowOrigin.Y + ((FrameCount - 1) * FrameSize.Y));
				FrameOrientation = UtilFlags.Direction.Up;
				swapped = !swapped;
			}else if(FrameOrientation == UtilFlags.Direction.Up){
				RowOrigin = new Point(RowOrigin.X, RowOrigin.Y - ((FrameCount - 1) * FrameSize.Y));
				FrameOrientation = UtilFlags.Direction.Down;
				swapped = !swapped;
			}
		}
		
		public void stop(){
			active = false;
		}
		
		public void resume(){
			if(CurrentAnimationType != AnimationType.Frozen){
				active = true;
			}
		}
		
		public void loop(){
			if(CurrentAnimationType != AnimationType.Frozen){
				CurrentAnimationType = AnimationType.Looped;
			}
		}
		
		/// <summary>
		/// Turns any running type into Single, Times included.
		/// </summary>
		public void unloop(){
			if(CurrentAnimationType != AnimationType.Frozen){
				CurrentAnimationType = AnimationType.Single;
			}
		}
		
		/// <summary>
		/// Looped rows are switched to Single so that they end and hand over; if this row is
		/// already inactive, the follower starts on the next update.
		/// </summary>
		public void followedBy(Row followingRow){
			if(CurrentAnimationType != AnimationType.Frozen){
				Follower = followingRow;
				if(CurrentAnimationType == AnimationType.Looped){
					unloop();
				}
			}
		}
		
		/// <summary>
		/// Empty when there are no multi-row offsets; the base frame itself is not in the list.
		/// </summary>
		public List<Rectangle> getSources(){
			List<Rectangle> sources = new List<Rectangle>();
			Rectangle frameSource = FrameSource;
			foreach(Point offset in MultiRowOffsets){
				sources.Add(new Rectangle(frameSource.X + offset.X, frameSource.Y + offset.Y, frameSource.Width, frameSource.Height));
			}
			return sources;
		}
		
		/// <summary>
		/// Copies layout, speeds, type and repeat count, then puts back Identifier, Id and swapped
		/// over what init set from the empty identifier. Playback state, Follower,
		/// FrameLengthFactor and the multi-row lists start fresh in the copy.
		/// </summary>
		public Row clone(){
			int[] speeds = FrameSpeeds == null ? null : new int[FrameSpeeds.Length];
			for(int cc=0;speeds != null && cc<speeds.Length;cc++){
				speeds[cc] = FrameSpeeds[cc];
			}
			return new Row("", CurrentAnimationType, new Point(RowOrigin.X, RowOrigin.Y), new Point(FrameSize.X, FrameSize.Y), FrameOrientation, FrameCount, Reversed, speeds, AnimationTimes){
				swapped = swapped,
				Identifier = Identifier,
				Id = Id
			};
		}
	}
}
