/*
 * Static lookup tables from Role to card texture and display name, filled by InitializeDeck. Each
 * call builds new dictionaries, so calling it again replaces them instead of throwing on duplicate
 * keys, and a role without an entry throws when indexed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LGDeck{
	public static Dictionary<Role, Texture2D> Textures { get; private set; }
	public static Dictionary<Role, string> Names { get; private set; }

	public static void InitializeDeck()
	{
		LGDeck.Textures = new Dictionary<Role, Texture2D>();
		// Resources.Load gives null for a missing texture, and that null is stored as the value.
		LGDeck.Textures.Add(Role.CUPIDON, Resources.Load<Texture2D>("Textures/Cupidon"));
		LGDeck.Textures.Add(Role.FORTUNETELLER, Resources.Load<Texture2D>("Textures/Voyante"));
		LGDeck.Textures.Add(Role.WITCH, Resources.Load<Texture2D>("Textures/Sorciere"));
		LGDeck.Textures.Add(Role.THIEF, Resources.Load<Texture2D>("Textures/Voleur"));
		LGDeck.Textures.Add(Role.VILLAGER, Resources.Load<Texture2D>("Textures/Villageoi"));
		LGDeck.Textures.Add(Role.WEREWOLF, Resources.Load<Texture2D>("Textures/LoupGarou"));

		LGDeck.Names = new Dictionary<Role, string>();
		LGDeck.Names.Add(Role.CUPIDON, "Cupidon");
		LGDeck.Names.Add(Role.FORTUNETELLER, "La voyante");
		LGDeck.Names.Add(Role.WITCH, "La sorcière");
		LGDeck.Names.Add(Role.THIEF, "Le voleur");
		LGDeck.Names.Add(Role.VILLAGER, "Un villageoi");
		LGDeck.Names.Add(Role.WEREWOLF, "Un loup-garou");
	}
}
