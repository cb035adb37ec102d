// The story the game plays. Every shown line is "Speaker: text"; knots named after an awaited
// action continue the story once the player has done it.
VAR partner_name = "Alice"
VAR done_research = 0
VAR research_setup = 0
VAR relationship_strength = 5
VAR mental_health = 5

EXTERNAL ShowCharacter(name, position, mood)
EXTERNAL ShowCharacterNoAnimation(name, position, mood)
EXTERNAL HideCharacter(name)
EXTERNAL ChangeMood(name, mood)
EXTERNAL PlayAngryAnimation(name, id)
EXTERNAL ChangeScene(scene)
EXTERNAL BlackoutSceneSwitch(scene, id, music)
EXTERNAL BlackoutSceneSwitchWithText(scene, text, id, music)
EXTERNAL BlackoutSubscene(id, message, music)
EXTERNAL WaitForAction(action)
EXTERNAL TriggerAction(action)
EXTERNAL SetDayTag(tag)
EXTERNAL ShowElement(tag, delay)
EXTERNAL HideElement(tag)
EXTERNAL AddTenseMusic()
EXTERNAL RemoveTenseMusic()
EXTERNAL PhoneNotification(type, tag)
EXTERNAL HidePhone()
EXTERNAL PlaySound(sound)

-> day1

=== day1 ===
~ ShowCharacter("Alice", "Left", "Happy")
Alice: Good morning! I made coffee.
Me: She looks tired today. #thought
~ ShowCharacterNoAnimation("Joe", "Right", "Fine")
Joe: Morning! I just came by to drop off your keys.
~ ChangeMood("Joe", "Surprised")
~ PlayAngryAnimation("Alice", 1)
Alice: You could have called first, Joe!
~ HideCharacter("Joe")
Joe: Fine, I'm off then.
-> ask

= ask
~ ChangeMood("Alice", "Sad")
Alice: Sorry. I'm not very hungry this morning.
* Are you alright?
    Me: You have barely eaten all week.
    ~ relationship_strength = relationship_strength + 1
* Let it go
    Me: Okay, no pressure.
    ~ mental_health = mental_health - 1
- ~ AddTenseMusic()
Alice: I'm fine. Really.
-> note

= note
~ RemoveTenseMusic()
~ ShowElement("Note", 0)
Alice: I left you a note on the fridge.
~ PlaySound("DingDong")
Alice: Was that the door? No, just the neighbours.
Me: The mornings here are always the same.
Me: Coffee, toast, the news on the radio.
Me: Then off to work. #stop
-> plates

= plates
Alice: Could you clean up the plates?
~ WaitForAction("clean_plates")
-> DONE

=== clean_plates ===
~ HideElement("Note")
Alice: Thanks! Could you cut some fruit for us?
~ WaitForAction("cook")
-> DONE

=== cook ===
Alice: Delicious. I'll be in the living room.
~ HideCharacter("Alice")
Me: Let's go see her.
~ WaitForAction("go_to_living_room")
-> DONE

=== go_to_living_room ===
Me: My laptop is here. Maybe I can look up what's wrong with her.
~ WaitForAction("take_laptop")
-> DONE

=== take_laptop ===
~ research_setup = 1
Me: She never eats, and she runs to the bathroom after dinner.
~ WaitForAction("land_on_bulimia_page")
-> DONE

=== land_on_bulimia_page ===
~ done_research = 1
Me: Bulimia... could that be it?
~ TriggerAction("research_interrupted")
-> DONE

=== research_interrupted ===
~ ShowCharacter("Alice", "Center", "Surprised")
Alice: What are you reading?
Me: Nothing. Just the news.
~ HideCharacter("Alice")
~ PhoneNotification("message", "MomDay4")
Me: My phone just buzzed.
~ WaitForAction("mom_message_read")
-> DONE

=== mom_message_read ===
Me: Mom is coming tomorrow. I should call Joe.
~ WaitForAction("call_joe")
-> DONE

=== call_joe ===
Joe: Hey! What's up?
Me: Mom is coming tomorrow. Can you help me clean up?
Joe: Sure thing, see you then.
~ WaitForAction("finish_call_with_joe")
-> DONE

=== finish_call_with_joe ===
~ HidePhone()
Me: Good. Let's get some fresh air.
~ BlackoutSceneSwitch("Park", 1, "MainDoor")
Me: Off we go. #notext
Alice: The park is lovely today.
~ BlackoutSceneSwitchWithText("Restaurant", "Later that evening...", 2, "DingDong")
Me: Off we go. #notext
Alice: Dinner here was a good idea.
~ BlackoutSubscene(3, "An hour later...", "")
Me: Eating. #notext
Alice: I'm so full. Let's go home.
~ ChangeScene("Bedroom")
Me: Home. #notext
-> bedtime

=== bedtime ===
Me: What a day. #summary
Alice barely ate again. Mom is coming tomorrow.
-> day2

=== day2 ===
~ SetDayTag("day2")
Alice: Good morning! Did you sleep well?
Dear diary, today I kept thinking about Alice and how little she eats, and I still do not know how to talk to her about it without making things worse between us, so I will wait for the right moment and watch over her. #diarynote
Alice: A new day. Let's have breakfast.
Me: Sounds good.
-> END
