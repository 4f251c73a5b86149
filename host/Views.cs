using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvsarixHost
{
	// The NGUI views of the game scene: under "UI Root", one UIViewComponent panel named after each view
	// the code switches to ("Title", "InGame", ...). Each area fills its panels with the labels, sprites and
	// buttons its controllers read.
	public static class Views
	{
		static readonly Dictionary<UIViewType, GameObject> panels = new Dictionary<UIViewType, GameObject>();

		public static GameObject UIRoot { get; private set; }

		public static void Build(SceneKit kit)
		{
			panels.Clear();
			UIRoot = kit.Root("UI Root");
			foreach (UIViewType view in Enum.GetValues(typeof(UIViewType))) {
				if (view == UIViewType.None || view == UIViewType.Invalid)
					continue;
				GameObject panel = SceneKit.Child(UIRoot, view.ToString());
				panel.AddComponent<UIPanel>();
				SceneKit.Set(panel.AddComponent<UIViewComponent>(), "belongsView", new List<UIViewType> { view },
					"onTweens", new TweenPlayer[0], "offTweens", new TweenPlayer[0], "onObjects", new GameObject[0], "offObjects", new GameObject[0]);
				panels[view] = panel;
			}
			MenuViews.Build(kit);
			StoreViews.Build(kit);
			MetaViews.Build(kit);
			SocialViews.Build(kit);
		}

		// The panel of that view.
		public static GameObject Panel(UIViewType view)
		{
			return panels[view];
		}

		// A button: an object that gets OnClick, with its label.
		public static GameObject Button<T>(GameObject parent, string name, string text = null) where T : Component
		{
			GameObject button = SceneKit.Child(parent, name);
			button.AddComponent<T>();
			if (text != null)
				MenuViews.Text(button, "Label", text);
			return button;
		}

		// A GuiEvents button that calls GameController.guiEvent with that event.
		public static GameObject GuiButton(GameObject parent, string name, GuiEvents.GuiEventType type)
		{
			GameObject button = Button<GuiEvents>(parent, name);
			button.GetComponent<GuiEvents>().guiEventType = type;
			return button;
		}
	}
}
