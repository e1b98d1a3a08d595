/*
 * Map screen logic: choosing the country or enemy nearest a cursor, drifting figures and boats
 * through the selected country's view, drawing the map and its info panel, and a stack of popup
 * messages. FrameMapMode runs once per frame. It moves the cursor, reselects through GetMapObject
 * and SelectMapObject, and advances the entries of mapModeCountryObjects_, rebuilding them through
 * UpdateCountryObjects when mapModeCountryObjectsUpdateWait_ runs out. DrawMapMode reads the same
 * selection, object list and flagFrame_ without changing them. Popups go through AddPopupMessage,
 * then UpdatePopupMessage once per tick to age them, then DrawPopupMessage to lay them out by age.
 */
using System;
using java.util;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using game;
using JInteger = java.lang.JInteger;

namespace main
{
	public partial class AppData
	{
		public int TransformIsometricViewY(int topX, int topY)
		{
			// Integer division truncates each step: topX=10, topY=4 gives (4+5)/2 = 4.
			return (topY+topX/2)/2;
		}
		/// <summary>
		/// Returns the shared transformIsometricView_ array, so each call overwrites the previous
		/// result; a caller that keeps a result must copy it first.
		/// </summary>
		public int[] TransformIsometricView(int topX, int topY)
		{
			transformIsometricView_[0] = TransformIsometricViewX(topX,topY);
			transformIsometricView_[1] = TransformIsometricViewY(topX,topY);
			return transformIsometricView_;
		}

		/// <summary>
		/// Returns the indices into ships_ whose type bit, 1&lt;&lt;type_, passes BitUtil.Check
		/// against shipTypeBits, in list order; e.g. bits 0b101 asks for types 0 and 2. If nothing
		/// matches, the result is an empty array.
		/// </summary>
		public int[] GetShips(int shipTypeBits)
		{
			// The number of matches is unknown until the scan ends, so indices are collected in a
			// Vector first and copied into an exact-size array afterwards.
			Vector indices=new Vector();
			int i;
			game.Ship ship;
			for(i=0;i<ships_.Size();i++)
			{
				ship=(game.Ship)ships_.ElementAt(i);
				if(BitUtil.Check(shipTypeBits,(1<<ship.type_)))
				{
					indices.AddElement(new JInteger(i));
				}
			}
			int[] result=new int[indices.Size()];
			for(int j=0;j<indices.Size();j++)
			{
				result[j]=((JInteger)indices.ElementAt(j)).IntValue();
			}
			return result;
		}

		/// <summary>
		/// Each entry is {resource, x, y, speed, animation counter, retire flag}, as built by
		/// AddCountryObject. Resources of -100 and below are boats, and the rest are human resource
		/// ids. This method runs only while a country is selected.
		/// </summary>
		public void UpdateCountryObjects()
		{
			if(mapModeSelectObject_==null)
			{
				return;
			}
			if(mapModeSelectObject_[0]!=0)
			{
				return;
			}
			// Entries outside x -18..140 are dropped, and the rest get retire flag 1. FrameMapMode
			// then removes a flagged entry when it leaves the view instead of wrapping it, so the
			// old batch drains while the new one enters.
			for(int objects=mapModeCountryObjects_.Size()-1;objects>=0;objects--)
			{
				int[] obj=(int[])mapModeCountryObjects_.ElementAt(objects);
				if(obj[1]<-18||140<obj[1])
				{
					mapModeCountryObjects_.RemoveElementAt(objects);
				}
				else
				{
					obj[5]=1;
				}
			}
			game.Country country=countries_[mapModeSelectObject_[1]];
			Vector _friends=new Vector();
			Vector _others=new Vector();
			// Country id 0 fills from global state: a passenger boat (-101) for each passenger
			// ship with a non-zero homeCountry_ in state 4, a cargo boat (-100) for each such
			// cargo ship, the resourceId_ of each human with a shop, and one resource-7 figure per
			// five port workers (12 workers give 2).
			if(country.id_==0)
			{
				for(int ship=0;ship<ships_.Size();ship++)
				{
					game.Ship ship_=(game.Ship)ships_.ElementAt(ship);
					if(!ship_.IsPassengerShip()||ship_.homeCountry_==0||ship_.state_!=4)
					{
						continue;
					}
					_others.AddElement(new JInteger(-(100+1)));
				}
				for(int ship=0;ship<ships_.Size();ship++)
				{
					game.Ship ship_=(game.Ship)ships_.ElementAt(ship);
					if(!ship_.IsCargoShip()||ship_.homeCountry_==0||ship_.state_!=4)
					{
						continue;
					}
					_others.AddElement(new JInteger(-(100+0)));
				}
				for(int human=0;human<humans_.Size();human++)
				{
					game.Human human_=(game.Human)humans_.ElementAt(human);
					if(human_.shop_==null)
					{
						continue;
					}
					_friends.AddElement(new JInteger(human_.resourceId_));
				}
				for(int human=0;human<port_.workers_.Size()/5;human++)
				{
					_friends.AddElement(new JInteger(7));
				}
			}
			else
			{
				for(int slot=0;slot<country.shipSlot_.Length;slot++)
				{
					if(country.shipSlot_[slot]==null)
					{
						continue;
					}
					// For each filled slot the enterprise level sets the counts: a passenger slot
					// always adds 4 characters plus 0, 2 or 4 essayists for levels 0, 1 and 2. A
					// cargo slot adds 1, 2 or 3 cargo boats.
					int level=country.enterpriseLevel_[slot];
					if(country.shipSlot_[slot].IsPassengerShip())
					{
						int humanNum=4;
						int essayistNum=0;
						if(level==1)
						{
							essayistNum=2;
						}
						else if(level==2)
						{
							essayistNum=4;
						}
						int country_no=country.id_;
						// When save_.ints[31] equals this country's id, the row at index
						// countries_.Length is used instead, so COUNTRY_CHARACTER needs one row
						// past the per-country ones.
						if(save_.ints[31]==country_no)
						{
							country_no=countries_.Length;
						}
						int[] cs=COUNTRY_CHARACTER[country_no][0];
						int[] ess=COUNTRY_CHARACTER[country_no][1];
						for(int human=0;human<humanNum;human++)
						{
							// The modulo cycles through short arrays: with 3 characters, the
							// fourth figure reuses the first.
							_friends.AddElement(new JInteger(cs[human%cs.Length]));
						}
						for(int essayist=0;essayist<essayistNum;essayist++)
						{
							_friends.AddElement(new JInteger(ess[essayist%ess.Length]));
						}
					}
					else
					{
						int cargoNum=1;
						if(level==1)
						{
							cargoNum=2;
						}
						else if(level==2)
						{
							cargoNum=3;
						}
						for(int i=0;i<cargoNum;i++)
						{
							_others.AddElement(new JInteger(-(100+0)));
						}
					}
				}
				for(int ship=0;ship<ships_.Size();ship++)
				{
					game.Ship ship_=(game.Ship)ships_.ElementAt(ship);
					// Only passenger ships with homeCountry_ 0, in state 6 and touring this
					// country count. Each adds its first passengers_.Size()/5 passengers as
					// figures (12 passengers give 2) and one passenger boat.
					if(!ship_.IsPassengerShip()||ship_.homeCountry_!=0||ship_.state_!=6||ship_.tour_!=country.id_)
					{
						continue;
					}
					for(int human=0;human<ship_.passengers_.Size()/5;human++)
					{
						game.Human human_=(game.Human)ship_.passengers_.ElementAt(human);
						_friends.AddElement(new JInteger(human_.resourceId_));
					}
					_others.AddElement(new JInteger(-(100+1)));
				}
			}
			// Each position is swapped with a position drawn by Random over the whole list, so the
			// spawn order differs on each refresh.
			for(int i=0;i<_friends.Size();i++)
			{
				int o=Random(_friends.Size());
				if(i==o)
				{
					continue;
				}
				object v=_friends.ElementAt(i);
				_friends.SetElementAt(_friends.ElementAt(o),i);
				_friends.SetElementAt(v,o);
			}
			for(int i=0;i<_others.Size();i++)
			{
				int o=Random(_others.Size());
				if(i==o)
				{
					continue;
				}
				object v=_others.ElementAt(i);
				_others.SetElementAt(_others.ElementAt(o),i);
				_others.SetElementAt(v,o);
			}
			int friendSpeed=1;
			int otherSpeed=2;
			if(_friends.Size()>0)
			{
				// Spacing is kept in hundredths of a pixel: 4 friends give dist 7000, so x = -20,
				// -90, -160 and -230. They start left of the view and walk right at speed 1.
				// Others start at 140 and spread rightwards, moving left at speed 2.
				int dist=28000/_friends.Size();
				int pos=0;
				for(int i=0;i<_friends.Size();i++)
				{
					AddCountryObject(((JInteger)_friends.ElementAt(i)).IntValue(),-20+pos/100,46+Random(6),friendSpeed);
					pos-=dist;
				}
			}
			if(_others.Size()>0)
			{
				int dist=28000/_others.Size();
				int pos=0;
				for(int j=0;j<_others.Size();j++)
				{
					AddCountryObject(((JInteger)_others.ElementAt(j)).IntValue(),140+pos/100,38+Random(6),otherSpeed);
					pos+=dist;
				}
			}
			// About 161 frames of FrameMapMode pass before the next refresh.
			mapModeCountryObjectsUpdateWait_=20*8+1;
		}
		
		/// <summary>
		/// The selection is stored even when it is null. Only a country selection discards the old
		/// objects and builds a fresh set, and then the retire pass in UpdateCountryObjects has
		/// nothing to drop.
		/// </summary>
		public void SelectMapObject(int[] obj)
		{
			mapModeSelectObject_=obj;
			if(obj==null)
			{
				return;
			}
			if(obj[0]!=0)
			{
				return;
			}
			mapModeCountryObjects_=new Vector();
			UpdateCountryObjects();
		}
		
		private void AddCountryObject(int resource,int x,int y,int rapid)
		{
			mapModeCountryObjects_.AddElement(new int[]{resource,x,y,rapid,0,0});
		}

		public int[] GetSelectMapObject()
		{
			return mapModeSelectObject_;
		}
		public int[] GetMapObject(int x,int y)
		{
			return GetMapObject(x,y,true,true);
		}
		/// <summary>
		/// Countries are tested first, then enemies. A candidate must lie within radius n (squared
		/// distance under 400), and an enemy wins only if strictly closer. The result is a new
		/// {kind, index} array, with kind 0 for a country and 1 for an enemy, or null when nothing
		/// is in range.
		/// </summary>
		public int[] GetMapObject(int x,int y,bool selectEnemy,bool selectCountry)
		{
			int n=20;
			int minDist=int.MaxValue;
			int[] obj=new int[2];
			if(selectCountry)
			{
				for(int country=0;country<countries_.Length;country++)
				{
					int[] sprite=resMap_.seb[0].GetSprite(country,1);
					int dist_x=sprite[6]-x;
					// MAPVIEW_Y is added because sprites are drawn offset by it, while the cursor
					// is in screen coordinates.
					int dist_y=sprite[7]-y+MAPVIEW_Y;
					int dist=dist_x*dist_x+dist_y*dist_y;
					if(dist<n*n&&dist<minDist)
					{
						minDist=dist;
						obj[0]=0;
						obj[1]=country;
					}
				}
			}
			if(selectEnemy)
			{
				for(int enemy=0;enemy<enemies_.Length;enemy++)
				{
					Enemy enemy_=enemies_[enemy];
					if(!enemy_.exist_)
					{
						continue;
					}
					// Enemy positions are divided by 4096 to get pixels, the same scaling
					// DrawMapMode uses for the enemy's selection marker.
					int dist_x=enemy_.x_/4096-x;
					int dist_y=enemy_.y_/4096-y+MAPVIEW_Y;
					int dist=dist_x*dist_x+dist_y*dist_y;
					if(dist<n*n&&dist<minDist)
					{
						minDist=dist;
						obj[0]=1;
						obj[1]=enemy;
					}
				}
			}
			if(minDist==int.MaxValue)
			{
				return null;
			}
			return obj;
		}
		public void FrameMapMode(bool moveCursor)
		{
			FrameMapMode(moveCursor,true,true);
		}
		public void FrameMapMode(bool moveCursor,bool selectEnemy,bool selectCountry)
		{
			// At int.MaxValue-1 the next value is int.MaxValue % int.MaxValue = 0, so the counter
			// wraps to zero instead of overflowing.
			flagFrame_=(flagFrame_+1)%int.MaxValue;
			if(moveCursor)
			{
				int add_x=0;
				int add_y=0;
				// When opposite keys are both held, right beats left and down beats up, because
				// the later check overwrites the step.
				if(canvas_.CheckKeyState(Canvas.KEY_LEFT))
				{
					add_x=-5;
				}
				if(canvas_.CheckKeyState(Canvas.KEY_RIGHT))
				{
					add_x=5;
				}
				if(canvas_.CheckKeyState(Canvas.KEY_UP))
				{
					add_y=-5;
				}
				if(canvas_.CheckKeyState(Canvas.KEY_DOWN))
				{
					add_y=5;
				}
				if(add_x!=0||add_y!=0)
				{
					mapModeCursorX_=Clamp(mapModeCursorX_+add_x,0,MAPVIEW_WIDTH-2);
					mapModeCursorY_=Clamp(mapModeCursorY_+add_y,0,MAPVIEW_HEIGHT-2);
				}
			}
			int[] pre=GetSelectMapObject();
			int[] post=GetMapObject(mapModeCursorX_,mapModeCursorY_,selectEnemy,selectCountry);
			// Selection is reapplied only when the target changes, so hovering over one country
			// does not rebuild its objects every frame.
			if(pre==null||post==null||pre[0]!=post[0]||pre[1]!=post[1])
			{
				SelectMapObject(post);
			}
			int[] sel=GetSelectMapObject();
			// An enemy that no longer exists is deselected.
			if(sel!=null&&sel[0]==1&&!enemies_[sel[1]].exist_)
			{
				SelectMapObject(null);
				sel=null;
			}
			if(sel!=null&&sel[0]==0)
			{
				// The list is walked backwards so that removing an entry does not skip the next
				// one. Boats move left and, past x -140, are removed if retired or wrapped back to
				// 140 with a new y and animation restart. Figures move right and, past 260, are
				// removed or wrapped to -20.
				for(int co=mapModeCountryObjects_.Size()-1;co>=0;co--)
				{
					int[] obj=(int[])mapModeCountryObjects_.ElementAt(co);
					obj[4]=(obj[4]+1)%int.MaxValue;
					if(obj[0]<=-100)
					{
						obj[1]-=obj[3];
						if(obj[1]<-20-120)
						{
							if(obj[5]==1)
							{
								mapModeCountryObjects_.RemoveElementAt(co);
							}
							else
							{
								obj[1]=140;
								obj[2]=38+Random(6);
								obj[4]=0;
							}
						}
					}
					else
					{
						obj[1]+=obj[3];
						if(obj[1]>140+120)
						{
							if(obj[5]==1)
							{
								mapModeCountryObjects_.RemoveElementAt(co);
							}
							else
							{
								obj[1]=-20;
								obj[2]=46+Random(6);
								obj[4]=0;
							}
						}
					}
				}
				// When the countdown reaches zero, the current batch is retired and a new one is
				// spawned behind it.
				mapModeCountryObjectsUpdateWait_--;
				if(mapModeCountryObjectsUpdateWait_<=0)
				{
					UpdateCountryObjects();
				}
			}
		}
		public void DrawMapMode(Graphics g)
		{
			Font font=g.GetFont(null);
			int[] sel=GetSelectMapObject();
			int[] sprite;
			int mapViewY=MAPVIEW_Y;
			// The clip pushed here is popped by the PopClip at the end of the method. Each drawing
			// section below has its own try block, so an exception skips only the rest of that
			// section.
			g.ClipRect(GameForm.VIEW_X,GameForm.VIEW_Y,GameForm.VIEW_W,GameForm.VIEW_H,true);
			resMap_.seb[22].Draw(g,0,-480+mapViewY,resMap_.img,0);
			resMap_.seb[0].Draw(g,0,mapViewY,resMap_.img,0);
			try
			{
			for(int country=0;country<countries_.Length;country++)
			{
				game.Country country_=countries_[country];
				sprite=resMap_.seb[0].GetSprite(country,1);
				// Marker frames: 1 for country 0, 0 for the selected country, 3 for an opened
				// route, and 2 otherwise.
				int frame=2;
				if(country==0)
				{
					frame=1;
				}
				else if(sel!=null&&sel[0]==0&&sel[1]==country)
				{
					frame=0;
				}
				else if(country_.isOpenedRoute_)
				{
					frame=3;
				}
				resMap_.seb[1].DrawFrame(g,sprite[6],mapViewY+sprite[7],resMap_.img,frame);
			}
			}
			catch(Exception e)
			{
			}
			try
			{
			for(int country=0;country<countries_.Length;country++)
			{
				game.Country country_=countries_[country];
				sprite=resMap_.seb[0].GetSprite(country,1);
				int x=sprite[6];
				int y=sprite[7];
				if(country!=0)
				{
					int fraPoint=0;
					if(country_.isOpenedRoute_)
					{
						// Flags animate only on opened routes. Adding the country index offsets
						// each flag's frame, and sprite set 33+country-1 gives country 1 set 33.
						fraPoint=(flagFrame_+country)%resCom_.seb[33+country-1].GetMaxFrame();
					}
					resCom_.seb[33+country-1].DrawFrame(g,x+3,mapViewY+y-12,resCom_.img,fraPoint);
				}
				if(sel!=null&&sel[0]==0&&sel[1]==country)
				{
					resMap_.seb[1].DrawFrame(g,x,mapViewY+y,resMap_.img,0);
					resMap_.seb[2].DrawFrame(g,x+1,mapViewY+y-7,resMap_.img,0);
				}
				else if(country_.isOpenedRoute_)
				{
					resMap_.seb[1].DrawFrame(g,x,mapViewY+y,resMap_.img,3);
				}
				else
				{
					resMap_.seb[1].DrawFrame(g,x,mapViewY+y,resMap_.img,2);
				}
			}
			}
			catch(Exception e)
			{
			}
			try
			{
			for(int ship=0;ship<ships_.Size();ship++)
			{
				game.Ship ship_=(game.Ship)ships_.ElementAt(ship);
				// Ships inside the port or in state 1 or 7 are not drawn. Frame p[2] moves forward
				// by 2 for a cargo ship holding items, or for a passenger ship with passengers or
				// a non-zero homeCountry_.
				if(ship_.CheckPortInside()||ship_.state_==1||ship_.state_==7)
				{
					continue;
				}
				int[] p=ship_.GetMapPos();
				if(ship_.IsCargoShip()&&GetItemsNum(ship_.stocks_)>0)
				{
					p[2]+=2;
				}
				if(ship_.IsPassengerShip())
				{
					if(ship_.passengers_!=null && ship_.passengers_.Size()>0 || ship_.homeCountry_!=0)
					{
						p[2]+=2;
					}
				}
				int res=10+ship_.type_;
				resMap_.seb[res].DrawFrame(g,p[0],mapViewY+p[1],resMap_.img,p[2]);
			}
			}
			catch(Exception e)
			{
			}
			try
			{
			for(int enemy=0;enemy<enemies_.Length;enemy++)
			{
				if(enemies_[enemy].exist_)
				{
					enemies_[enemy].Draw(g,0,mapViewY);
				}
			}
			}
			catch(Exception e)
			{
			}
			// Panel coordinates below are measured from this lower base instead of the map's.
			mapViewY=MAPVIEW_Y-38+12;
			resMap_.seb[3].Draw(g,0,mapViewY+30*6,resMap_.img,-1);
			if(sel!=null)
			{
				resMap_.seb[5].Draw(g,0,mapViewY+30*6-16,resMap_.img,-1);
				if(sel[0]==0)
				{
					game.Country c=countries_[sel[1]];
					try
					{
					DrawMapViewName(g,c.name_,0,true);
					g.SetColor(Graphics.GetColorOfRGB(99,106,180));
					g.FillRect(4,mapViewY+30*6+4,122,52);
					g.SetClip(5,mapViewY+30*6+5,120,50);
					DrawCountryView(g,5,mapViewY+30*6+5,120,50,c.id_);
					}
					catch(Exception ex)
					{
					}
					g.ClearClip();
					try
					{
					// This finds the first material slot owned by the country. With -1, the panel
					// shows no icon, trade text, friendship or enterprise rows.
					int materialIndex=-1;
					for(int i=0;i<materialCountry_.Length;i++)
					{
						if(materialCountry_[i]==c.id_)
						{
							materialIndex=i;
							break;
						}
					}
					if(materialIndex!=-1)
					{
						DrawIcon(g,136,mapViewY+30*6+5,materialIndex);
						g.SetColor(Graphics.GetColorOfRGB(255,255,255));
						String text;
						// A positive purchase count shows the delivery count; otherwise the panel
						// shows the name of the item on sale.
						if(c.purchaseNums_[materialIndex]>0)
						{
							text=Language.LT("<0>个 配送",c.purchaseNums_[materialIndex]);
							DrawTextLayout(g,text,158,mapViewY+30*6+5+(16-12)/2,12*6,12*1,Graphics.GetColorOfRGB(255,255,255),12,12*3);
						}
						else
						{
							text=Language.LT("<0>出售中",items_[materialIndex].name_);
							DrawTextLayout(g,text,158,mapViewY+30*6+5+(16-12)/2,12*6,12*1,Graphics.GetColorOfRGB(255,255,255),12,12*3);
						}
						DrawTextLayout(g,Language.LT("友好点数",""),135,mapViewY+30*6+6+19,12*5,12*1,Graphics.GetColorOfRGB(128,255,255),12,12*2+8);
						text=c.friendship_+" P";
						g.SetColor(Graphics.GetColorOfRGB(255,255,255));
						g.DrawString(text,230-font.StringWidth(text),mapViewY+30*6+6+19);
						DrawTextLayout(g,Language.LT("事业",""),135,mapViewY+30*6+6+19+14+5,28,12*1,Graphics.GetColorOfRGB(128,255,255),12,12*2+8);
						int kind_pos=0;
						// Slots are drawn right to left from x 210 in steps of 24: with 3 slots,
						// the last is at 210 and the first at 162. Icon 6 marks an empty slot,
						// cargo uses 13+level and passenger 10+level, and the number shown is
						// level+1.
						for(int i=c.shipSlot_.Length-1;i>=0;i--)
						{
							int kind=6;
							if(c.shipSlot_[i]!=null)
							{
								if(c.shipSlot_[i].IsCargoShip())
								{
									kind=13+c.enterpriseLevel_[i];
								}
								else
								{
									kind=10+c.enterpriseLevel_[i];
								}
							}
							int x=210-kind_pos*24;
							int y=mapViewY+30*6+6+19+14;
							DrawIcon(g,x,y,kind);
							if(kind!=6)
							{
								DrawNumImage(g,29,c.enterpriseLevel_[i]+1,x+13,mapViewY+30*6+6+19+14+6+1,1);
							}
							kind_pos++;
						}
					}
					}
					catch(Exception ex)
					{
					}
				}
				else if(sel[0]==1)
				{
					int sideHalfPadding=5;
					int x=sideHalfPadding;
					int y=mapViewY+30*6+5;
					int w=229;
					int h=50;
					game.Enemy e=enemies_[sel[1]];
					try
					{
					// battleState_ 0 shows the enemy name and one pip per strength point. State 1
					// adds no header, and any other state shows both names, with battleDir_
					// choosing which side each takes.
					if(e.battleState_==0)
					{
						DrawMapViewName(g,e.name_,1,true);
						resCom_.seb[RESCOM_SEB_STRENGTH].Draw(g,x+144,y-16,resCom_.img);
						DrawTextLayout(g,Language.LT("强度",""),x+144-5,y-16,2*12,1*11,Graphics.GetColorOfRGB(0,0,0),11,12*3);
						for(int i=0;i<e.strength_;i++)
						{
							resCom_.seb[41].Draw(g,x+144+20+i*14,y-16,resCom_.img);
						}
					}
					else if(e.battleState_!=1)
					{
						DrawMapViewName(g,e.name_,1,e.battleDir_==1);
						DrawMapViewName(g,e.battleShip_.name_,1,e.battleDir_==0);
					}
					}
					catch(Exception ex)
					{
					}
					g.SetColor(Graphics.GetColorOfRGB(99,106,180));
					g.FillRect(x-1,y-1,w+2,h+2);
					try
					{
					e.DrawView(g,x,y,w,h);
					}
					catch(Exception ex)
					{
					}
					try
					{
					if(e.battleState_==0)
					{
						resBattleSeb_.seb[0].DrawFrame(g,0,y-7,resBattleImg_.img,0);
						// HP is scaled to thousandths: 30 of 120 gives 250, a quarter-width bar.
						DrawSeb(g,1,y-7+3,resBattleSeb_.seb[1],resBattleImg_.img,0,e.hp_*1000/e.hpMax_,1000);
					}
					else if(e.battleState_!=1)
					{
						int percentage_enemy;
						int percentage_ship;
						if(e.battleDir_==1)
						{
							percentage_enemy=e.hp_*1000/e.hpMax_;
							percentage_ship=e.battleShip_.hp_*1000/e.battleShip_.hpMax_;
						}
						else
						{
							percentage_ship=e.hp_*1000/e.hpMax_;
							percentage_enemy=e.battleShip_.hp_*1000/e.battleShip_.hpMax_;
						}
						resBattleSeb_.seb[0].DrawFrame(g,0,y-7,resBattleImg_.img,1);
						sprite=resBattleSeb_.seb[1].GetSprite(0,0);
						// The first bar grows rightwards from x 1. The second is right-aligned to
						// end at x 239 and takes the right part of its source sprite: with full
						// width 100 and 250 thousandths, it is 25 wide, starts at x 214 and is
						// read from source offset 75.
						g.DrawImage(resBattleImg_.img[sprite[1]],1,y-7+3,sprite[2],sprite[3],percentage_enemy*sprite[4]/1000,sprite[5]);
						sprite=resBattleSeb_.seb[1].GetSprite(1,0);
						g.DrawImage(resBattleImg_.img[sprite[1]],239-percentage_ship*sprite[4]/1000,y-7+3,sprite[2]+sprite[4]-percentage_ship*sprite[4]/1000,sprite[3],percentage_ship*sprite[4]/1000,sprite[5]);
					}
					}
					catch(Exception ex)
					{
					}
				}
			}
			try
			{
			if(sel!=null)
			{
				if(sel[0]==0)
				{
					sprite=resMap_.seb[0].GetSprite(sel[1],1);
					// The selection marker is drawn again here so that it sits above ships and
					// enemies.
					resMap_.seb[2].DrawFrame(g,sprite[6]+1,MAPVIEW_Y+sprite[7]-7,resMap_.img,0);
				}
				if(sel[0]==1)
				{
					resMap_.seb[2].DrawFrame(g,
							                 enemies_[sel[1]].x_/4096+1,
							                 MAPVIEW_Y+enemies_[sel[1]].y_/4096-7,
							                 resMap_.img,0);
				}
			}
			}
			catch(Exception e)
			{
			}
			FormManager fm=FormManager.GetInstance();
			// The cursor is drawn only while the game form or the enemy select form is on top.
			if(IsTopForm(frmGame_)||fm.GetTopForm() is SubForm && ((SubForm)fm.GetTopForm()).type_==SubForm.TYPE_ENEMY_SELECT)
			{
				resCom_.seb[14].Draw(g,mapModeCursorX_,mapModeCursorY_,resCom_.img);
			}
			g.PopClip();
		}
		
		/// <summary>
		/// The left flag places the label box at x 6, otherwise at 144, and infoType picks the box
		/// frame.
		/// </summary>
		private void DrawMapViewName(Graphics g,String name,int infoType,bool left)
		{
			int mapViewY=MAPVIEW_Y-38+12;
			if(left)
			{
				resMap_.seb[9].DrawFrame(g,6,mapViewY+164+15,resMap_.img,infoType);
				DrawTextLayout(g,name,15,mapViewY+167,96,12,Graphics.GetColorOfRGB(248,248,248),12,12*2+8);
			}
			else
			{
				resMap_.seb[9].DrawFrame(g,144,mapViewY+164+15,resMap_.img,infoType);
				DrawTextLayout(g,name,153,mapViewY+167,96,12,Graphics.GetColorOfRGB(248,248,248),12,12*2+8);
			}
		}
		
		private void DrawCountryView(Graphics g,int x,int y,int width,int height,int countryId)
		{
			game.Country country=countries_[countryId];
			resCountry_.seb[3].DrawFrame(g,x,y,resCountry_.img,0);
			resCountry_.seb[0].DrawFrame(g,x,y+35,resCountry_.img,country.id_);
			if(country.id_==0)
			{
				// Home country buildings come from population: 20000 gives (20000-10000)/2083 = 4,
				// and below 10000 the count is negative so none are drawn. Other countries use the
				// sum of the first three enterprise levels. Buildings alternate between a wide one
				// (advance 30) and a narrow one (advance 16).
				int buildings=(country.population_-10000)/2083;
				int up_x=x;
				for(int t=0;t<buildings;t++)
				{
					if(t%2==0)
					{
						resCountry_.seb[6].DrawFrame(g,up_x,y+35,resCountry_.img,0);
						up_x+=25+5;
					}
					else
					{
						resCountry_.seb[6].DrawFrame(g,up_x,y+35,resCountry_.img,1);
						up_x+=16;
					}
				}
			}
			else
			{
				int buildings=country.enterpriseLevel_[0]+country.enterpriseLevel_[1]+country.enterpriseLevel_[2];
				int up_x=x;
				for(int t=0;t<buildings;t++)
				{
					if(t%2==0)
					{
						resCountry_.seb[6].DrawFrame(g,up_x,y+35,resCountry_.img,0);
						up_x+=25+5;
					}
					else
					{
						resCountry_.seb[6].DrawFrame(g,up_x,y+35,resCountry_.img,1);
						up_x+=16;
					}
				}
			}
			// Street tiles repeat every 30 pixels: st = 0, 30, 60 and 90.
			for(int st=0;st<120;st+=25+5)
			{
				resCountry_.seb[2].DrawFrame(g,x+st,y+40,resCountry_.img,country.id_);
			}
			resCountry_.seb[1].DrawFrame(g,x,y+50,resCountry_.img,country.id_);
			// Boats are drawn before figures so figures appear on top. Entries outside x -20..140
			// are skipped. Code -100 uses set 7, -101 uses set 5, and any other boat code is
			// skipped.
			for(int i=0;i<mapModeCountryObjects_.Size();i++)
			{
				int[] obj=(int[])mapModeCountryObjects_.ElementAt(i);
				if(obj[1]<-20||140<obj[1]||obj[0]>-100)
				{
					continue;
				}
				Seb seb=null;
				if(obj[0]==-(100+0))
				{
					seb=resCountry_.seb[7];
				}
				if(obj[0]==-(100+1))
				{
					seb=resCountry_.seb[5];
				}
				if(seb!=null)
				{
					seb.DrawFrame(g,x+obj[1],y+obj[2],resCountry_.img,obj[4]%seb.GetMaxFrame());
				}
			}
			for(int i=0;i<mapModeCountryObjects_.Size();i++)
			{
				int[] obj=(int[])mapModeCountryObjects_.ElementAt(i);
				if(obj[1]<-20||140<obj[1]||obj[0]<=-100)
				{
					continue;
				}
				DrawHuman(g,x+obj[1],y+obj[2],obj[0],1,obj[4]%resHuman_.seb[1].GetMaxFrame());
			}
			// A closed route is covered with a white overlay naming the enemy with action_ 0 at
			// this country. The last match wins, and the name is empty if there is none.
			if(!(countries_[countryId].isOpenedRoute_))
			{
				String name="";
				for(int i=0;i<enemies_.Length;i++)
				{
					if(enemies_[i].action_==0&&enemies_[i].point_==countryId)
					{
						name=enemies_[i].name_;
					}
				}
				g.SetRenderMode(1,0,64*1);
				g.SetColor(Graphics.GetColorOfRGB(255,255,255));
				g.FillRect(x,y,width,height);
				g.SetRenderMode(0,255,0);
				DrawTextLayout(g,Language.LT("<0>",name),x+2,y+6,width,12,Graphics.GetColorOfRGB(255,255,255),12,12*2+8);
				DrawTextLayout(g,Language.LT("堵住了航路",""),x+2,y+6+16,width,12,Graphics.GetColorOfRGB(255,255,255),12,12*2+8);
			}
		}
		
		public void ClearPopupMessages()
		{
			popupMessages_.RemoveAllElements();
		}
		/// <summary>
		/// Each entry is {layout, {age, id}}, and id becomes the background frame. The age starts
		/// at -1, so after its first UpdatePopupMessage a message is at 0 and still has zero
		/// height.
		/// </summary>
		public void AddPopupMessage(int id,String msg)
		{
			TextLayout tl=new TextLayout();
			tl.SetSize(210,14);
			tl.SetColor(Graphics.GetColorOfRGB(0,0,0));
			tl.SetText(msg);
			tl.Flush();
			popupMessages_.AddElement(new Object[]{tl,new int[]{-1,id}});
		}
		/// <summary>
		/// Height follows age: it grows over the first 8 ticks, holds, then shrinks from age 53.
		/// With base 16, age 4 gives 8, age 30 gives 16, and age 60 gives 2. The message at index 0
		/// is 18 tall instead of 16.
		/// </summary>
		public void DrawPopupMessage(Graphics g,int bottom,int clipX,int clipY,int clipW,int clipH)
		{
			int life=60;
			int moveFrame=8;
			int[] heights=new int[popupMessages_.Size()];
			// The first pass adds up the visible heights upward from bottom to find the top y. The
			// second pass then draws downward from the newest entry, so index 0 ends up lowest.
			int y=bottom;
			for(int i=0;i<popupMessages_.Size();i++)
			{
				Object[] obj=(Object[])popupMessages_.ElementAt(i);
				int counter=((int[])obj[1])[0];
				int baseHeight=12+4;
				if(i==0)
				{
					baseHeight=12+6;
				}
				int height=0;
				if(counter<=moveFrame)
				{
					height=(baseHeight*counter)/moveFrame;
				}
				else if(counter>=(life-moveFrame+1))
				{
					height=(baseHeight*(life-counter+1))/moveFrame;
				}
				else
				{
					height=baseHeight;
				}
				heights[i]=height;
				if(height<=0)
				{
					continue;
				}
				y-=height;
			}
			int oy=2;
			for(int i=popupMessages_.Size()-1;i>=0;i--)
			{
				Object[] obj=(Object[])popupMessages_.ElementAt(i);
				int style=((int[])obj[1])[1];
				TextLayout tl=(TextLayout)obj[0];
				if(heights[i]<=0)
				{
					continue;
				}
				int[] rect=new int[4];
				// Each strip is clipped to the rectangle GetContainRect derives from the clip
				// area, and is skipped when that rectangle is empty. The caller's clip is restored
				// after each strip.
				GetContainRect(clipX,clipY,clipW,clipH,0,y,240,heights[i],rect);
				if(rect[2]<=0||rect[3]<=0)
				{
					continue;
				}
				if(i==0)
				{
					oy=3;
				}
				g.SetClip(rect[0],rect[1],rect[2],rect[3]);
				resCom_.seb[27].DrawFrame(g,0,y,resCom_.img,style);
				tl.Draw(g,rect[0],rect[1]+oy);
				g.SetClip(clipX,clipY,clipW,clipH);
				y+=heights[i];
			}
		}
		/// <summary>
		/// The list is walked backwards so that removal does not skip an entry. A message is
		/// dropped once its age exceeds 60, which is 62 updates after being added.
		/// </summary>
		public void UpdatePopupMessage()
		{
			int life=60;
			for(int i=popupMessages_.Size()-1;i>=0;i--)
			{
				Object[] obj=(Object[])popupMessages_.ElementAt(i);
				int counter=((int[])obj[1])[0];
				((int[])obj[1])[0]=counter=(counter+1);
				if(counter>life)
				{
					popupMessages_.RemoveElementAt(i);
				}
			}
		}
	}
}
