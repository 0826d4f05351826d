/*
 * Handles the bridge screen's keys and timers once per frame. Process reads the shared GameState
 * and ProgramState flags to pick which key groups are live, then hands off to per-action handlers
 * and finally to two timers. Each handler switches on the current entity's type, posts a bridge
 * message and often writes entity.varB, a value that later actions such as Zap read back.
 * Self-destruct is a small state machine kept in GameState across frames. Ram and Evade set
 * drawing flags and encounterCountdown, which ProcessEncounterTimer steps down every 50 ms.
 */
using System;

namespace Game
{
	internal class BridgeProcessor
	{
		/// <summary>
		/// Millisecond time of the last encounter-timer step. It starts at 0, so the first
		/// ProcessEncounterTimer call always steps.
		/// </summary>
		private long lastEncounterTick;
		/// <summary>
		/// Shared generator for Grab's collectible chance and loot rolls.
		/// </summary>
		private readonly Random random;
		
		private Beeper beeper;
		private Input input;
		
		
		public BridgeProcessor(Input input, Beeper beeper)
		{
			this.input = input;
			this.beeper = beeper;
			
			random = new Random();
		}
		
		public void Process()
		{
			// Milliseconds, the same unit as the 30000 and 50 offsets used below.
			var currentTime = ProgramUtil.GetMillis();
			
			// Keys are ignored while locked or while typing, but the bridge reset and encounter
			// timer below still run so animations and messages expire.
			if(!ProgramState.keyLock && !ProgramState.typing)
			{
				if(GameState.destructionSystemOn)
				{
					ProcessSelfDestructControls();
					
					// Perspective keys stay off while the code is being typed, because e and a are
					// part of the code and would otherwise also switch view.
					if(GameState.destructionCountdown > 0)
						ProcessPerspectiveControls();
				}
				else
				{
					ProcessPerspectiveControls();
					ProcessGeneralControls();
					
					if(GameState.actionStations)
						ProcessActionControls(GameUtil.GetCurrentEntity());
				}
			}
			
			// A value of -1 means no message is pending. Otherwise the bridge is reset 30 s after
			// the last message, e.g. a message at 10000 ms clears at 40000 ms.
			if(GameState.lastBridgeMessageTime > -1 && currentTime >= (GameState.lastBridgeMessageTime + 30000))
				GameUtil.ResetBridge();
			
			ProcessEncounterTimer(currentTime);
		}
	
		/// <summary>
		/// b aborts at any stage, including during the countdown. The code d, e, a, d is entered
		/// one step per call, since only the case for the current step runs. A wrong key leaves the
		/// step unchanged, and the final d starts the countdown.
		/// </summary>
		private void ProcessSelfDestructControls()
		{
			if(input.bKey)
				AbortSelfDestruct();
			
			if(GameState.destructionCountdown <= 0)
			{
				switch(GameState.destructionCode)
				{
					case 0: if(input.dKey) {beeper.BeepAcknowledge(); GameState.destructionCode++;} break;
					case 1: if(input.eKey) {beeper.BeepAcknowledge(); GameState.destructionCode++;} break;
					case 2: if(input.aKey) {beeper.BeepAcknowledge(); GameState.destructionCode++;} break;
					case 3: if(input.dKey) {beeper.BeepAcknowledge(); InitiateSelfDestruct();} break;
				}
			}
		}
		
		/// <summary>
		/// Clears all three self-destruct fields, so Process goes back to the normal control branch
		/// on the next frame.
		/// </summary>
		private void AbortSelfDestruct()
		{
			GameState.destructionSystemOn = false;
			GameState.destructionCountdown = 0;
			GameState.destructionCode = 0;
		}
		
		/// <summary>
		/// The step counter is reset so a later re-arm starts the code again from d.
		/// </summary>
		private void InitiateSelfDestruct()
		{
			GameState.destructionCountdown = 30;
			GameState.destructionCode = 0;
		}
		
		private void ProcessPerspectiveControls()
		{
			if(input.cKey)
				GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_CARGO);
			
			else if(input.eKey)
				GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_ENGINEERING);
				
			else if(input.uKey)
				GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_QUARTERS);
				
			else if(input.aKey)
				GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_READYROOM);
			
			// While self-destruct is armed, b is reserved for abort, so it does not also open the
			// overview map.
			if(!GameState.destructionSystemOn)
			{
				if(input.vKey || input.bKey)
				GameUtil.Transition(GameState.location, Constant.PERSPECTIVE_MAP);
			}
		}
		
		/// <summary>
		/// Only one of r or t is handled per frame. t toggles whether ProcessActionControls runs on
		/// later frames.
		/// </summary>
		private void ProcessGeneralControls()
		{
			if(input.rKey)
				GameUtil.ToggleTransmissions();
				
			else if(input.tKey)
				GameState.actionStations = !GameState.actionStations;
		}
		
		/// <summary>
		/// An else-if chain, so at most one action runs per frame, in the order listed. Handlers
		/// receive the entity even when it is null, and each one decides what null means.
		/// </summary>
		private void ProcessActionControls(Entity currentEntity)
		{
			if(input.hKey)
				Hail(currentEntity);
				
			else if(input.jKey)
				Jam(currentEntity);
				
			else if(input.nKey)
				Scan(currentEntity);
			
			else if(input.lKey)
				ToggleShields(currentEntity);
			
			else if(input.iKey)
				BeamIn(currentEntity);
				
			else if(input.oKey)
				return;
				
			else if(input.gKey)
				Grab(currentEntity);
				
			else if(input.pKey)
				PrepareForRam(currentEntity);
				
			else if(input.wKey)
				BackAway(currentEntity);
				
			else if(input.sKey)
				EvasiveManeuvers(currentEntity);
				
			else if(input.kKey)
                ToggleParkingOrbit();
                
			else if(input.fKey)
				FireFutons(currentEntity);
				
			else if(input.zKey)
				Zap(currentEntity);
			
			else if(input.dKey)
				ActivateDestructionSystem();
		}
		
		private void Hail(Entity currentEntity)
		{
			// Nothing happens unless the action token allows it. Otherwise the beeper flags the
			// refusal, the same pattern most action handlers use.
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_HAIL))
			{
				if(currentEntity == null)
				{
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("nothingToHail"));
					return;
				}
				
				switch(currentEntity.type)
				{
					case Constant.BLIP_SHIP:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("hailedTransmission"));
						
						var transmission = GameUtil.GetCurrentTransmission();
						
						// The entity index modulo 3 picks the script, e.g. inEntity 4 gives case 1
						// and inEntity 6 gives case 0.
						switch(GameState.inEntity % 3)
						{
							case 0:
								// The first hail sends the pirate greeting. Once the current
								// transmission is already from this entity, a second hail sends
								// the clue, and further hails do nothing once the clue is showing.
								if(transmission != null && transmission.systemIndex == GameState.inSystem && transmission.entityIndex == GameState.inEntity)
								{
									if(transmission.text.Equals(ProgramState.language.GetText("pirateClue")))
										break;
									
									GameUtil.SendTransmission(Constant.CAPTAIN_FRAME, GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("pirateClue"));
									
									// The story only advances from INTRO_COMPLETE, so replaying
									// the clue later leaves storyPoint alone.
									if(GameState.storyPoint == StoryConstant.INTRO_COMPLETE)
										GameState.storyPoint = StoryConstant.LOOKING_FOR_PIRATE_STATION;
									return;
                                }
								
								GameUtil.SendTransmission(Constant.CAPTAIN_FRAME, GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("pirateTransmission", currentEntity.name));
								break;
							
							case 1:
								// The pilot greeting is sent only when the current transmission is
								// not already from this entity, so repeated hails do not resend
								// it.
								if(transmission != null && transmission.systemIndex == GameState.inSystem && transmission.entityIndex == GameState.inEntity)
									break;
								
								GameUtil.SendTransmission(Constant.CAPTAIN_FRAME, GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("pilotTransmissionGuttelus", currentEntity.name));
								break;
							
							case 2:
								if(transmission != null && transmission.systemIndex == GameState.inSystem && transmission.entityIndex == GameState.inEntity)
									break;
								
								GameUtil.SendTransmission(Constant.CAPTAIN_FRAME, GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("pilotTransmissionDrengelus", currentEntity.name));
								break;
						}
						break;
						
					case Constant.BLIP_WORM:
					case Constant.BLIP_HEART:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("noResponse"));
						break;
						
					case Constant.BLIP_WHALE:
						// A whale left with varB 30 turns into a glowing heart when zapped, not
						// destroyed. Scan, shields, futons and evasion set the same value.
						currentEntity.varB = 30;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("noResponse"));
						break;
						
					default:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("nothingToHail"));
						break;
				}
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		private void Jam(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_JAM))
			{
				if(currentEntity == null)
				{
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("nothingToJam"));
					return;
				}
				
				// Types not listed, such as unknown blips, fall through with no message.
				switch(currentEntity.type)
				{
					case Constant.BLIP_ROCKS:
					case Constant.BLIP_MATERIAL:
					case Constant.BLIP_HEART:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("jamInanimate"));
						break;
					
					case Constant.BLIP_MOON:
					case Constant.BLIP_PLANET:
					case Constant.BLIP_GAS_GIANT:
					case Constant.BLIP_STATION:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("jamLargeObject"));
						break;
						
					case Constant.BLIP_SHIP:
						// SHIP_PAUSE and SHIP_SHIELD are written here and by other actions for the
						// ship's own update to act on.
						currentEntity.varB = Constant.SHIP_PAUSE;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("jamShip"));
						break;
						
					case Constant.BLIP_WORM:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("jamWorm"));
						break;
						
					case Constant.BLIP_WHALE:
						// varB 60 makes a later Zap on this whale trigger its attack. Ram sets the
						// same value.
						currentEntity.varB = 60;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("jamWhale"));
						break;
				}
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		private void Scan(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_SCAN))
			{
				if(currentEntity == null)
				{
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("nothingToScan"));
					return;
				}
				
				switch(currentEntity.type)
				{
					case Constant.BLIP_ROCKS:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanRocks"));
						break;
						
					case Constant.BLIP_MOON:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanMoon"));
						break;
						
					case Constant.BLIP_PLANET:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanPlanet"));
						break;
						
					case Constant.BLIP_GAS_GIANT:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanGasGiant"));
						break;
						
					case Constant.BLIP_MATERIAL:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanMaterial"));
						break;
						
					case Constant.BLIP_SHIP:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanShip"));
						break;
						
					case Constant.BLIP_STATION:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanStation"));
						break;
						
					case Constant.BLIP_WORM:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanWorm"));
						break;
						
					case Constant.BLIP_WHALE:
						currentEntity.varB = 30;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanWhale"));
						break;
						
					case Constant.BLIP_HEART:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("scanHeart"));
						break;
				}
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		/// <summary>
		/// No action-token check is made, and the toggle happens first. Only turning shields on
		/// affects a ship or whale in range, and shields also stop the damage from a whale attack
		/// in Zap.
		/// </summary>
		private void ToggleShields(Entity currentEntity)
		{
			GameState.shields = !GameState.shields;
			
			if(GameState.shields)
			{
				if(currentEntity != null)
				{
					switch(currentEntity.type)
					{
						case Constant.BLIP_SHIP:
							currentEntity.varB = Constant.SHIP_SHIELD;
							GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("shieldsShip"));
							break;
						case Constant.BLIP_WHALE:
							currentEntity.varB = 30;
							break;
					}
				}
			}
		}
		
		private void BeamIn(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_BEAM_IN))
			{
				if(currentEntity != null)
				{
					// Beaming needs both an available body and the beamer addon. Every failed
					// condition falls through to the notBeamable message.
					if(GameState.bodyAvailable && AttributeUtil.Contains(GameState.addons, Constant.ADDON_BEAMER))
					{
						if(currentEntity.type == Constant.BLIP_HEART)
						{
							beeper.BeepAcknowledge();
							// Nulling the slot in the current system removes the heart for good,
							// before the blade is given.
							GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
							ProgramUtil.SetMessage(ProgramState.language.GetText("pickedUp", ProgramState.language.GetTileName(Constant.TILE_ID_FABRIBLADE), 1));
							InventoryUtil.Give(GameState.inventory, Constant.TILE_ID_FABRIBLADE);
							return;
						}
					}
				}
				
				ProgramUtil.SetMessage(ProgramState.language.GetText("notBeamable"));
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
	
		private void BeamOut()
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_BEAM_OUT))
				GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("comingSoon"));
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		/// <summary>
		/// No action-token check is made. The same body and beamer conditions as BeamIn apply, and
		/// every other case ends at nothingToGrab.
		/// </summary>
		private void Grab(Entity currentEntity)
		{
			if(currentEntity != null)
			{
				if(GameState.bodyAvailable && AttributeUtil.Contains(GameState.addons, Constant.ADDON_BEAMER))
				{
					switch(currentEntity.type)
					{
						case Constant.BLIP_MATERIAL:
							beeper.BeepAcknowledge();
							GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
							
							// A 1 in 10 chance, and only while the golden record is not yet owned.
							// Once owned, every grab takes the loot path.
							if(!AttributeUtil.Contains(GameState.collectibles, Constant.COLLECTIBLE_GOLDEN_RECORD) && random.Next(10) == 0)
							{
								AttributeUtil.Add(GameState.collectibles, Constant.COLLECTIBLE_GOLDEN_RECORD);
								
								ProgramUtil.SetMessage(ProgramState.language.GetText("collectedCollectible", ProgramState.language.GetTileName(Constant.COLLECTIBLE_GOLDEN_RECORD)));
								GameState.headline = ProgramState.language.GetText("eventCollectible") + currentEntity.name;
							}
							else
							{
								// Four independent rolls. Table column 0 is the item id, column 1
								// the exclusive upper bound of the count (so a 5 gives 1 to 4),
								// and column 2 the cumulative upper threshold.
								for(var i = 0; i < 4; i++)
								{
									var roll = random.Next(100);
									byte lowerThreshold = 0;
									for(var j = 0; j < Constant.MATERIAL_LOOT_TABLE.GetLength(0); j++)
									{
										// A roll matches a row when it lies strictly between the
										// previous threshold and this row's. With thresholds 20
										// then 40, rolls 21 to 39 pick the second row, while a
										// roll of 0, 20 or 40 matches neither row. With rising
										// thresholds, each roll matches at most one row.
										if(roll > lowerThreshold && roll < Constant.MATERIAL_LOOT_TABLE[j, 2])
											InventoryUtil.Give(GameState.inventory, (byte)Constant.MATERIAL_LOOT_TABLE[j, 0], (byte)random.Next(1, Constant.MATERIAL_LOOT_TABLE[j, 1]));
											
										lowerThreshold = (byte)Constant.MATERIAL_LOOT_TABLE[j, 2];
									}
								}
								ProgramUtil.SetMessage(ProgramState.language.GetText("receivedLoot"));
							}
							return;
							
						case Constant.BLIP_HEART:
							beeper.BeepAcknowledge();
							GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
							ProgramUtil.SetMessage(ProgramState.language.GetText("pickedUp", ProgramState.language.GetTileName(Constant.TILE_ID_FABRIBLADE), 1));
							InventoryUtil.Give(GameState.inventory, Constant.TILE_ID_FABRIBLADE);
							return;
					}
				}
			}
			ProgramUtil.SetMessage(ProgramState.language.GetText("nothingToGrab"));
		}

		private void PrepareForRam(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_RAM))
			{
				if(currentEntity == null)
				{
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("nothingToRam"));
					return;
				}
				
				switch(currentEntity.type)
				{
					case Constant.BLIP_MATERIAL:
					case Constant.BLIP_HEART:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("ramMaterials"));
						
						// The material is removed before the ram effects start.
						GameUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
						
						Ram();
						break;
					
					case Constant.BLIP_ROCKS:
					case Constant.BLIP_MOON:
					case Constant.BLIP_PLANET:
					case Constant.BLIP_GAS_GIANT:
					case Constant.BLIP_STATION:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("ramLargeObject"));
						break;
						
					case Constant.BLIP_SHIP:
						currentEntity.varB = Constant.SHIP_PAUSE;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("ramShip"));
						
						Ram();
						break;
					
					case Constant.BLIP_WORM:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("ramWorm"));
						
						Ram();
						break;
						
					case Constant.BLIP_WHALE:
						currentEntity.varB = 60;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("ramWhale"));
						
						Ram();
						break;
				}
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		/// <summary>
		/// Shared ram effect: it switches off evasion drawing, shifts the bridge view 2 left and 2
		/// down, and runs 5 timer steps (about 250 ms at 50 ms each) before ProcessEncounterTimer
		/// recentres it. Damage is always applied.
		/// </summary>
		private void Ram()
		{
			GameState.drawEvasion = false;
			GameState.drawRamLines = true;
			GameState.bridgeDrawOffsetX = (short)(ProgramState.midScreenX - 2);
			GameState.bridgeDrawOffsetY = (short)(ProgramState.midScreenY + 2);
			GameState.encounterCountdown = 5;
			
			GameUtil.AddRandomDamage(true);
		}
		
		private void BackAway(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_BACK_AWAY))
			{
				if(currentEntity == null)
				{
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("nothingToBackAway"));
					return;
				}
				
				switch(currentEntity.type)
				{
					case Constant.BLIP_MATERIAL:
					case Constant.BLIP_HEART:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("backAwayMaterials"));
						break;
					
					case Constant.BLIP_ROCKS:
					case Constant.BLIP_MOON:
					case Constant.BLIP_PLANET:
					case Constant.BLIP_GAS_GIANT:
					case Constant.BLIP_STATION:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("backAwayLargeObject"));
						break;
						
					case Constant.BLIP_SHIP:
						// Backing away leaves a whale at varB 20, which Zap treats like any other
						// value and simply destroys.
						currentEntity.varB = Constant.SHIP_SHIELD;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("backAwayShip"));
						break;
					
					case Constant.BLIP_WORM:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("backAwayWorm"));
						break;
						
					case Constant.BLIP_WHALE:
						currentEntity.varB = 20;
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("backAwayWhale"));
						break;
				}
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}

		private void EvasiveManeuvers(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_EVADE))
			{
				if(currentEntity == null)
				{
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("nothingToEvade"));
					return;
				}
				
				switch(currentEntity.type)
				{
					case Constant.BLIP_ROCKS:
					case Constant.BLIP_MATERIAL:
					case Constant.BLIP_STATION:
					case Constant.BLIP_HEART:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("evadeStatic"));
						break;
					
					case Constant.BLIP_MOON:
					case Constant.BLIP_PLANET:
					case Constant.BLIP_GAS_GIANT:
						GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("evadeLargeObject"));
						break;
						
					case Constant.BLIP_SHIP:
						currentEntity.varB = Constant.SHIP_PAUSE;
						
						Evade();
						break;
					
					case Constant.BLIP_WORM:
						Evade();
						break;
						
					case Constant.BLIP_WHALE:
						currentEntity.varB = 30;
						
						Evade();
						break;
				}
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}

		private void ToggleParkingOrbit()
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_PARKING))
				GameState.parkingOrbit = !GameState.parkingOrbit;
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		/// <summary>
		/// Runs 20 timer steps. At 18 degrees per step, that is one full 360-degree sway of the
		/// view over about one second.
		/// </summary>
		private void Evade()
		{
			GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("evadeObject"));
			
			GameState.drawRamLines = false;
			GameState.drawEvasion = true;
			GameState.encounterCountdown = 20;
		}
		
		private void FireFutons(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_FUTONS))
			{
				var currentTime = ProgramUtil.GetMillis();
				
				// A 30 s cooldown. Because lastFutonJoke is updated on every press, a press inside
				// the window restarts it. For example, firing at 0 s and pressing at 20 s gives
				// noFutonsFired, and the next fire needs a time after 50 s.
				if(currentTime > GameState.lastFutonJoke + 30000)
				{
					if(currentEntity != null)
					{
						switch(currentEntity.type)
						{
							case Constant.BLIP_SHIP:
								// A ship gets varB 3, a different value from SHIP_PAUSE and
								// SHIP_SHIELD. A whale gets the 30 that lets Zap yield a heart.
								currentEntity.varB = 3;
								break;
								
							case Constant.BLIP_WHALE:
								currentEntity.varB = 30;
								break;
						}
					}
					
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("futonsFired"));
				}
				else
					GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("noFutonsFired"));
					
				GameState.lastFutonJoke = currentTime;
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		private void Zap(Entity currentEntity)
		{
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_ZAP))
			{
				if(currentEntity != null)
				{
					switch(currentEntity.type)
					{
						case Constant.BLIP_WORM:
						case Constant.BLIP_MATERIAL:
						case Constant.BLIP_HEART:
							GameUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
							
							GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("zapDestroy"));
							break;
							
						case Constant.BLIP_WHALE:
							// The whale's outcome depends on the last varB written by other
							// actions. 30 swaps in a heart at the same distance and angle, 60
							// destroys it but shakes the view like a ram, and any other value just
							// destroys it.
							if(currentEntity.varB == 30)
							{
								// The heart replaces the whale in the same slot, so it becomes the
								// current entity for Grab, BeamIn or another Zap.
								GameUtil.GetCurrentSystem().entities[GameState.inEntity] = new Entity("Glowing heart", Constant.BLIP_HEART, 0, currentEntity.distance, currentEntity.angle);
								
								GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("zapHeart"));
							}
							else if(currentEntity.varB == 60)
							{
								GameUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
								
								GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("zapAttacked"));
								
								GameState.drawEvasion = false;
								GameState.drawRamLines = true;
								GameState.bridgeDrawOffsetX = (short)(ProgramState.midScreenX - 2);
								GameState.bridgeDrawOffsetY = (short)(ProgramState.midScreenY + 2);
								GameState.encounterCountdown = 5;
								
								// Unlike Ram, damage is skipped while shields are up.
								if(!GameState.shields)
									GameUtil.AddRandomDamage(true);
							}
							else
							{
								GameUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
								
								GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("zapDestroy"));
							}
							break;
							
						default:
							GameUtil.AddLeftBridgeMessage(ProgramState.language.GetText("zapNoEffect"));
							break;
					}
				}
			}
			else
				ActionUtil.FlagCannotPerform(beeper);
		}

		private void ActivateDestructionSystem()
		{
			// Once armed, Process routes every later frame to the self-destruct controls until
			// abort.
			if(ActionUtil.CanPerform(Constant.TOKEN_ACTION_DESTROY))
				GameState.destructionSystemOn = true;
			else
				ActionUtil.FlagCannotPerform(beeper);
		}
		
		/// <summary>
		/// Steps at most once per 50 ms. A slow frame still gives only one step, so a countdown of
		/// 5 takes at least 250 ms.
		/// </summary>
		private void ProcessEncounterTimer(long currentTime)
		{
			if(currentTime >= (lastEncounterTick + 50))
			{
				if(GameState.encounterCountdown > 0)
				{
					if(GameState.drawEvasion)
					{
						GameState.evasionAngle = ProgramUtil.WrapValue(GameState.evasionAngle + 18);
						// The sway is ±5 around the screen centre. For example, an angle of 90
						// gives midScreenX + 5 and an angle of 270 gives midScreenX - 5. Only the
						// X offset moves during evasion.
						GameState.bridgeDrawOffsetX = (short)(ProgramState.midScreenX + (Math.Sin(GameState.evasionAngle * Constant.DEGREES_TO_RADIANS) * 5));
					}
					
					GameState.encounterCountdown--;
				}
				else
				{
					// Once the countdown is spent, each step clears the ram lines and recentres
					// both offsets. This runs again on every 50 ms step while the countdown stays
					// at 0.
					GameState.drawRamLines = false;
					GameState.bridgeDrawOffsetX = ProgramState.midScreenX;
					GameState.bridgeDrawOffsetY = ProgramState.midScreenY;
				}
				
				// The tick is only updated when a step runs, so the 50 ms spacing is measured from
				// the last step, not from the last call.
				lastEncounterTick = currentTime;
			}
		}
	}
}
