/*
 * Stores a font and a text for a scroller; PositionOfLetter returns Vector2.Zero for every index.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace SchaedelSchaedelSchaedel
{
	class Scroller
	{
		private string text;
		private SpriteFont font;
		
		public Scroller (SpriteFont font, string text)
		{
			Text = text;
			Font = font;
		}
		
		public Vector2 PositionOfLetter (int index)
		{
			return Vector2.Zero;
		}
		public String Text {
			get {
				return this.text;
			}
			set {
				this.text = value;
			}
		}
		/// <summary>
		/// Private, so outside code sets the font only through the constructor.
		/// </summary>
		private SpriteFont Font {
			get {
				return this.font;
			}
			set {
				this.font = value;
			}
		}
		
	}
}
