using UnityEngine;
using System.Collections.Generic;

public class LGDeck{
	public static Dictionary<Role, Texture2D> Textures { get; private set; }
	public static Dictionary<Role, string> Names { get; private set; }

	public static void InitializeDeck()
	{
		LGDeck.Textures = new Dictionary<Role, Texture2D>();
		LGDeck.Textures.Add(Role.CUPIDON, Resources.Load<Texture2D>("Textures/Cupidon"));
		LGDeck.Textures.Add(Role.VOYANTE, Resources.Load<Texture2D>("Textures/Voyante"));
		LGDeck.Textures.Add(Role.SORCIERE, Resources.Load<Texture2D>("Textures/Sorciere"));
		LGDeck.Textures.Add(Role.VOLEUR, Resources.Load<Texture2D>("Textures/Voleur"));
		LGDeck.Textures.Add(Role.VILLAGEOIS, Resources.Load<Texture2D>("Textures/Villageoi"));
		LGDeck.Textures.Add(Role.LOUP_GAROU, Resources.Load<Texture2D>("Textures/LoupGarou"));

		LGDeck.Names = new Dictionary<Role, string>();
		LGDeck.Names.Add(Role.CUPIDON, "Cupidon");
		LGDeck.Names.Add(Role.VOYANTE, "La voyante");
		LGDeck.Names.Add(Role.SORCIERE, "La sorcière");
		LGDeck.Names.Add(Role.VOLEUR, "Le voleur");
		LGDeck.Names.Add(Role.VILLAGEOIS, "Un villageoi");
		LGDeck.Names.Add(Role.LOUP_GAROU, "Un loup-garou");
	}
}
