/*
 * Runs a two-player quiz over prod records from pc2.txt: each round shows one prod's title and
 * author, or one of its comments, and the active player picks the match from four options with
 * NumPad1 to NumPad4. LoadContent fills the record list, and Update scores a choice only once all
 * four keys are released. A correct choice starts a fade that reveals the answer, then moves to
 * the next record and draws four new options; a wrong choice passes the turn and keeps the
 * question. Draw only reads the fields Update sets. After twenty correct answers the scores stay
 * on screen until Space restarts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SchaedelSchaedelSchaedel
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Screen center, recomputed in Initialize once the back buffer is 1600x900, giving (800,
        /// 450); all text and the spiral are placed relative to it.
        /// </summary>
        Vector2 centerVector;
        Texture2D backbars;
        KeyboardState ks;
        /// <summary>
        /// Slot in possibilities that holds the current record, compared against answer.
        /// </summary>
        int rightnum;
        Texture2D spirale;
        int currentplayer = 0;
        /// <summary>
        /// Option 0 to 3 from the last held NumPad key, or 5 once that choice is handled or a fade
        /// starts, which keeps both evaluation blocks in Update from firing again.
        /// </summary>
        int answer = 0;
        /// <summary>
        /// 0 asks for the comment of the shown prod, 1 for the prod of the shown comment; rerolled
        /// at the end of each fade.
        /// </summary>
        int mode=0;
        bool gameend=false;
        /// <summary>
        /// True while a correct answer is being revealed; keys are not read then.
        /// </summary>
        bool fade = false;
        /// <summary>
        /// Counts correct answers of both players; 20 ends the game.
        /// </summary>
        int questioncounter = 0;
        /// <summary>
        /// False at start and after a restart, so the next scoring pass takes the startup path.
        /// </summary>
        public bool run = false;
        float rot = 0;



        List<SpriteFont> fonts = new List<SpriteFont>();
        /// <summary>
        /// Multiplies the alpha of the question texts; falls from 1 during a fade.
        /// </summary>
        float fadeopacity = 1f;
		/// <summary>
		/// index walks this list in order and wraps at its end.
		/// </summary>
		List<PouetObject> polist = new List<PouetObject> ();
        SoundEffect[] effects = new SoundEffect[2];
        public string titleandauthor = "";
		private int playercount = 2;
		
		/// <summary>
		/// One score per player; currentplayer indexes it, so its length must cover playercount.
		/// </summary>
		int[] score = new int[]{0, 0};
		/// <summary>
		/// Starting at 1 requires polist to hold at least two entries.
		/// </summary>
		public int index = 1;

		/// <summary>
		/// Four records shown as choices; slot rightnum is overwritten with the correct one.
		/// </summary>
		PouetObject[] possibilities = new PouetObject[4];
		Random rnd = new Random ();
		Color answercolor = Color.White;
		
        public string comment = "--false--";

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

			centerVector = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
			graphics.PreferredBackBufferWidth = 1600;
			graphics.PreferredBackBufferHeight = 900;
			// Full screen is switched on before ApplyChanges commits the new size.
			graphics.ToggleFullScreen();
			graphics.ApplyChanges ();
			// The constructor's value was based on the default back buffer size.
			centerVector = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f);
			base.Initialize ();
			ks = Keyboard.GetState();

        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
			fonts.Add (Content.Load<SpriteFont> ("fonts/schaedelfraktur"));
			fonts.Add (Content.Load<SpriteFont> ("fonts/schaedelfraktur_big"));
			spirale = Content.Load<Texture2D> ("fonts/spirale");
            effects[0] = Content.Load<SoundEffect>("success");
            effects[1] = Content.Load<SoundEffect>("failure");
            backbars = Content.Load<Texture2D>("fonts/backbars");


			// Each outer pass adds exactly one record, because the inner loop ends only after an
			// add, so polist holds 200 entries, possibly repeating records. A comment is rejected
			// when shorter than 15 or longer than 90 characters or split into more than four '\n'
			// lines.
			for (int i=0;i<200;i++) {
				var prod = new PouetObject ("pc2.txt");
				do{
					prod = new PouetObject ("pc2.txt");
					if(prod.Comment.Length < 15 || prod.Comment.Length > 90 || prod.Comment.Split('\n').Length>4){
						// Marking the comment keeps the do loop drawing another record.
						prod.Comment = "--false--";
					}else{
						polist.Add (prod);
					}
				}while (prod.Comment == "--false--");
			}
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            ks = Keyboard.GetState();
			if (!gameend) {
				// Refreshed every frame; once gameend is set this block stops, so the result text
				// written below stays.
				titleandauthor = polist [index].Title + "  by  " + polist [index].Author;
				comment = polist [index].Comment;

				// Scoring block: fires when the chosen option equals rightnum, or on the first
				// pass while run is false, but only with no NumPad key held, so a choice counts on
				// release.
				if (answer != 5){
					if (rightnum == answer || !run) {
						if (!fade && ks.IsKeyUp (Keys.NumPad1)
						    && ks.IsKeyUp (Keys.NumPad2)
						    && ks.IsKeyUp (Keys.NumPad3)
						    && ks.IsKeyUp (Keys.NumPad4)){

							effects [0].Play ();
							
							// Startup path: fills options so the opening fade has something to
							// draw; they are replaced when that fade ends.
							if (!run){
								
								int counter = 0;
								do {
									int p = rnd.Next (0, polist.Count);
									PouetObject o = polist [p];
									var correct = polist [(index+1) % polist.Count];
		
									possibilities [counter] = o;
									counter++;
								} while(counter < 4);
								
								rightnum = rnd.Next (0, 4);
								
								possibilities [rightnum] = polist [(index+1) % polist.Count];
								
							}
							
							seconds = DateTime.Now;
							fade = true;
							// Setting answer to 5 keeps the failure block below from firing in the
							// same frame.
							answer = 5;
							score [currentplayer]++;
							questioncounter++;

							// On the startup pass the score and counter just incremented are
							// zeroed again.
							if (!run){
								for(int i = 0;i<score.Length;i++){
									score[i]=0;
								}
								questioncounter = 0;
							}
							run = true;
						}
					}
				}


				// Failure block: a released choice the scoring block did not take passes the turn;
				// with playercount 2, currentplayer alternates 0, 1, 0.
				if (answer != 5){
					if (ks.IsKeyUp (Keys.NumPad1)
					    && ks.IsKeyUp (Keys.NumPad2)
					    && ks.IsKeyUp (Keys.NumPad3)
					    && ks.IsKeyUp (Keys.NumPad4)){
						currentplayer= (currentplayer+1)%playercount;
						answer = 5;
						effects [1].Play ();
						
					}
				}
				// Writes the scores and the winner into the two texts Draw shows.
				if (questioncounter == 20){
					comment = "Player1: "+score[0]+" pts.        Player2: "+score[1]+" pts.";

					// Scores 11 and 9 give Player 1 wins; equal scores give Draw!.
					titleandauthor = (score[0]>score[1])?"Player 1 wins.":(score[0]==score[1])?"Draw!":"Player2 wins.";
					titleandauthor+="\nPress Space to restart";
					gameend = true;
				}

				// Allows the game to exit
				if (GamePad.GetState (PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState ().IsKeyDown (Keys.Escape))
					this.Exit ();

				// With several keys held the highest number wins, since its assignment comes last.
				if (!fade){
					if (Keyboard.GetState().IsKeyDown(Keys.NumPad1)){
						answer = 0;
					}
					if (Keyboard.GetState().IsKeyDown(Keys.NumPad2)){
						answer = 1;
					}
					if (Keyboard.GetState().IsKeyDown(Keys.NumPad3)){
						answer = 2;
					}
					if (Keyboard.GetState().IsKeyDown(Keys.NumPad4)){
						answer = 3;
					}

						answercolor = Color.White;
				}else{
					// At 0.005 per Update the fade lasts about 200 updates.
					fadeopacity-=0.005f;
					answercolor = Color.Green;
					if(fadeopacity<=0){
						fadeopacity = 1;
						fade = false;
						mode = rnd.Next(0,2);
                        // Skips a record whose title equals the one before it; the index > 0 test
                        // stops the check once index wraps to 0.
                        do
                        {
						    index = (index + 1) % polist.Count;
                        } while (index > 0 && polist[index].Title == polist[index - 1].Title);
						int counter = 0;
						do {
							int p = rnd.Next (0, polist.Count);
							PouetObject o = polist [p];
							// Compared by reference, so only the current record object is kept out
							// of the distractors.
							if (o != polist [index]) {
								possibilities [counter] = o;
								counter++;
							}
						} while(counter <4);
						

						rightnum = rnd.Next (0, 4);

						// Assigned after the distractors so slot rightnum always holds the correct
						// record.
						possibilities [rightnum] = polist [index];
					}
				}

			}else{
				// Clearing run makes the next scoring pass rebuild options and zero the scores.
				if (Keyboard.GetState().IsKeyDown(Keys.Space)){
					gameend = false;
					currentplayer = 0;
					score[0] = 0;
					score[1] = 0;
					questioncounter = 0;
					run = false;
				}

			}
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
			// The spiral turns 0.005 radians per drawn frame.
			rot += 0.005f;
			GraphicsDevice.Clear(new Color(15,20,26));

			string activeplayer = "";
			if(mode == 0){
				activeplayer="Player "+(currentplayer+1)+" ("+score[currentplayer]+"pts.): Choose the correct COMMENT:";
			}else{
				activeplayer="Player "+(currentplayer+1)+" ("+score[currentplayer]+" pts.): Choose the correct PROD:";
			}
			spriteBatch.Begin(SpriteSortMode.Immediate,BlendState.AlphaBlend);
			Vector2 spiraleC = new Vector2 (spirale.Width/2, spirale.Height/2);
			// Rotated about its own center at screen center, under the bar overlay drawn next.
			spriteBatch.Draw (spirale, centerVector, new Rectangle(0,0,spirale.Width,spirale.Height), Color.White, rot, spiraleC, 1f, SpriteEffects.None, 1f);
          spriteBatch.Draw(backbars, Vector2.Zero, Color.White);

            // Each text is drawn twice: a half-transparent black copy at the centered spot, then
            // the colored copy 2 pixels left and 4 up, leaving the black one as a shadow.
            spriteBatch.DrawString(fonts[1], activeplayer, centerVector - new Vector2(0,370) - fonts[1].MeasureString(activeplayer) / 2f, Color.Black*0.5f);
			spriteBatch.DrawString (fonts [1], activeplayer, centerVector - new Vector2 (0, 370) - (fonts [1].MeasureString (activeplayer) / 2f + new Vector2 (2, 4)), Color.White);


			// Mode 1 asks with the comment and reveals title and author only during the fade; mode
			// 0 does the reverse.
			if (mode == 1) {
				spriteBatch.DrawString (fonts [0], comment, centerVector - (fonts [0].MeasureString (comment) / 2), Color.Black * 0.5f * fadeopacity);
				spriteBatch.DrawString (fonts [0], comment, centerVector - new Vector2 (2, 4) - (fonts [0].MeasureString (comment) / 2), answercolor * fadeopacity);

				if (fade) {
					spriteBatch.DrawString (fonts [1], titleandauthor, centerVector 
					                        - new Vector2 (0, 60) - (fonts [1].MeasureString (titleandauthor) / 2), Color.Black * 0.5f * fadeopacity);
					spriteBatch.DrawString (fonts [1], titleandauthor, centerVector 
					                        - new Vector2 (0, 60) - (fonts [1].MeasureString (titleandauthor) / 2 + new Vector2 (2, 4)), answercolor * fadeopacity);

				}

			} else {
				spriteBatch.DrawString (fonts [1], titleandauthor, centerVector 
				                        - new Vector2 (0, 60) - (fonts [1].MeasureString (titleandauthor) / 2), Color.Black * 0.5f * fadeopacity);
				spriteBatch.DrawString (fonts [1], titleandauthor, centerVector 
				                        - new Vector2 (0, 60) - (fonts [1].MeasureString (titleandauthor) / 2 + new Vector2 (2, 4)), answercolor * fadeopacity);

				if (fade) {
					spriteBatch.DrawString (fonts [0], comment, centerVector - (fonts [0].MeasureString (comment) / 2), Color.Black * 0.5f * fadeopacity);
					spriteBatch.DrawString (fonts [0], comment, centerVector - new Vector2 (2, 4) - (fonts [0].MeasureString (comment) / 2), answercolor * fadeopacity);
				}
			}
          
			
            // Options sit below center at 300 plus 40 per slot, so at center y 450 slot 0 is
            // centered at y 750 and slot 3 at 870. The option under a held key is dimmed to 20
            // percent.
            for (int i = 0; i < 4; i++)
            {
				float opa = 1f;
				if (i == answer) {
					opa = 0.2f;
				}
				if (mode == 0) {
                    spriteBatch.DrawString(fonts[0], (i+1) +".  -  "+possibilities[i].Comment, centerVector - new Vector2(0, -(300 + i * 40)) - (fonts[0].MeasureString(i + ". " + possibilities[i].Comment) / 2), Color.Black*0.5f);
                    spriteBatch.DrawString(fonts[0], (i+1) +".  -  "+possibilities[i].Comment, centerVector - new Vector2(0, -(300 + i * 40)) - (fonts[0].MeasureString(i + ". " + possibilities[i].Comment) / 2 + new Vector2(2, 4)), Color.White*opa);
                }
                else
                {
                    spriteBatch.DrawString(fonts[0], (i+1)+".  -  "+possibilities[i].Title+" by "+possibilities[i].Author, centerVector - new Vector2(0, -(300 + i * 40)) - (fonts[0].MeasureString(i + ".  -  "+possibilities[i].Title+" by "+possibilities[i].Author) / 2), Color.Black*0.5f);
                    spriteBatch.DrawString(fonts[0], (i+1)+".  -  "+possibilities[i].Title+" by "+possibilities[i].Author, centerVector - new Vector2(0, -(300 + i * 40)) - (fonts[0].MeasureString(i + ".  -  "+possibilities[i].Title+" by "+possibilities[i].Author) / 2 + new Vector2(2, 4)), Color.White*opa);
                }
                
            }
            
			spriteBatch.End();
            base.Draw(gameTime);
        }

		/// <summary>
		/// Set when a correct answer starts a fade.
		/// </summary>
		DateTime seconds = DateTime.Now;
    }
}
