// The machine select scene and the prize screens (MascotPrizeList, Prize, PrizeList), with the cell templates their scripts clone.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds a horizontal strip of two machines, a toggle list of five prize cells, the left,
    /// right and start buttons and a hidden loading view, all wired to
    /// SelectMachineScrollController.
    /// </summary>
    static void Select()
    {
        var canvas = Build.Canvas("Canvas").transform;
        TopBar(canvas, 1);
        // The strip shows one 220-wide machine column at a time; its content holds both.
        var strip = Build.UI<ScrollRect>("MachineScroll", canvas);
        ((RectTransform)strip.transform).sizeDelta = new Vector2(220, 300);
        var content = Build.UI("Content", strip.transform);
        ((RectTransform)content.transform).sizeDelta = new Vector2(440, 300);
        strip.content = (RectTransform)content.transform;
        // The strip scrolls horizontally only. Each change of position reaches MachineScrolled.
        strip.vertical = false;
        for (int i = 0; i < 2; i++)
        {
            var m = Build.Image("Machine" + i, content.transform, "Art/machine" + i).transform;
            // Machine0 and Machine1 each get four Text children, named for the fields their
            // controller fills.
            foreach (var label in new[] { "Title", "Lv", "countTitle", "countText" }) Build.Text(label, m);
        }
        var machine = strip.gameObject.AddComponent<SelectMachineScrollController>();
        strip.onValueChanged.AddListener(machine.MachineScrolled);
        var prizes = Build.UI<SelectPrizeScrollController>("PrizeScroll", canvas);
        prizes.scroolContent = Build.UI("Content", prizes.transform);
        // The ToggleGroup keeps at most one prize cell on at a time.
        var group = prizes.scroolContent.AddComponent<ToggleGroup>();
        prizes.cells = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            var cell = Build.UI<Toggle>("Prize" + i, prizes.scroolContent.transform);
            cell.group = group;
            Build.Text("Text", cell.transform);
            for (int j = 0; j < 3; j++) Build.Image("Image" + j, cell.transform);
            // Copying i into n gives each listener its own index. Capturing the loop variable
            // itself would leave every listener reading 5.
            int n = i;
            // Only turning a cell on selects it. Turning it off sends nothing.
            cell.onValueChanged.AddListener(on => { if (on) machine.PrizeCellSelected(n); });
            prizes.cells[i] = cell.gameObject;
        }
        Build.Button("Left", canvas, machine.TappedLeft);
        Build.Button("Right", canvas, machine.TappedRight);
        var start = Build.Button("Start", canvas, machine.TapStart).gameObject;
        var loading = LoadingUI(canvas);
        // The loading view starts hidden and is handed over as sliderUI.
        loading.SetActive(false);
        machine.With("scrollContent", content, "prizeScrollContent", prizes.scroolContent, "prizeScrollParent", prizes.gameObject,
            "prizeChangeParticle", Build.Obj<ParticleSystem>("PrizeChangeParticle", canvas), "sliderUI", loading);
        Build.Obj<SelectSceneController>("SelectSceneController", null, "SelectSceneController")
            .With("machineScrollController", machine, "prizeScrollController", prizes, "btnStart", start);
    }

    /// <summary>
    /// Builds a list view of every prize and a hidden detail view that the cells open, both sharing
    /// one navigation bar.
    /// </summary>
    static void MascotPrizeList()
    {
        Build.Camera("Main Camera", "MainCamera", new Vector3(0, 0.3f, -7));
        var particle = Build.Obj<ParticleSystem>("Particle").gameObject;
        // The particle object starts hidden and is handed to the scene controller.
        particle.SetActive(false);
        var scene = Build.Obj<MascotPrizeItemSceneController>("MascotPrizeItemSceneController")
            .With("prizeParent", Build.Obj("Prizes"), "particleObj", particle);
        var canvas = Build.Canvas("Canvas").transform;
        var nav = NavBar(canvas);
        Build.Button("Back", canvas, scene.TappedBack);
        Build.Button("Share", canvas, scene.TappedShare);
        // The detail view, shown when a cell pushes it.
        var detail = Build.UI<MascotPrizeItemScrollController>("ItemView", canvas);
        var dContent = Build.UI("Content", detail.transform);
        var series = Build.UI<SeriesInfoCell>("SeriesCell", dContent.transform);
        series.txtTitle = Build.Text("Title", series.transform);
        series.txtCompany = Build.Text("Company", series.transform);
        series.imgSeries = Build.Image("Image", series.transform);
        // The Web button has an empty label, and its Text is passed as gotoWeb.
        series.With("gotoWeb", Build.Button("Web", series.transform, detail.OnSeriesButton, "").GetComponentInChildren<Text>());
        Build.Button("ShareCount", detail.transform, detail.shareItemCount);
        detail.With("prizeScene", scene, "cellParent", dContent, "itemCell", ItemCell(dContent.transform), "seriesCell", series);
        detail.gameObject.SetActive(false);
        // The list of every prize; its inactive cell is the template the view clones.
        var top = Build.UI<MascotPrizeTopScrollView>("TopView", canvas);
        Build.Button("ShareComp", top.transform, top.shareComp);
        // The cell is a Button with a MascotPrizeItemCell. Its click calls OnPressButton.
        var cell = Build.Button("Cell", top.transform);
        var c = cell.gameObject.AddComponent<MascotPrizeItemCell>();
        c.imgItem = Build.Image("Image", cell.transform);
        c.txtTitle = Build.Text("Title", cell.transform);
        c.txtSubTitle = Build.Text("SubTitle", cell.transform);
        c.With("navigationView", nav, "itemScrollView", detail);
        cell.onClick.AddListener(c.OnPressButton);
        cell.gameObject.SetActive(false);
        top.With("navigationView", nav, "cellParent", Build.UI("Content", top.transform), "cellPrefab", cell.gameObject);
    }

    /// <summary>
    /// Builds the views deepest first (items, then sets, then series) so that each cell template
    /// can refer to the view it opens.
    /// </summary>
    static void Prize()
    {
        Build.Camera("Main Camera", "MainCamera", new Vector3(0, 0.3f, -7));
        var scene = Build.Obj<PrizeItemSceneController>("PrizeItemSceneController").With("prizeParent", Build.Obj("Prizes"));
        var canvas = Build.Canvas("Canvas").transform;
        var nav = NavBar(canvas);
        Build.Button("Back", canvas, scene.TappedBack);
        Build.Button("Share", canvas, scene.TappedShare);
        // Items of one set.
        var items = Build.UI<PrizeItemScrollController>("ItemView", canvas);
        var itemCell = ItemCell(items.transform);
        // The item template starts hidden, and the item view itself is hidden too.
        itemCell.gameObject.SetActive(false);
        items.With("navigationView", nav, "prizeScene", scene, "cellParent", Build.UI("Content", items.transform), "cellPrefab", itemCell.gameObject);
        items.gameObject.SetActive(false);
        // Sets of one series: title and three previews each.
        var sets = Build.UI<PrizeListScrollController>("ListView", canvas);
        var setCell = Build.Button("SetCell", sets.transform);
        var sc = setCell.gameObject.AddComponent<PrizeListCell>();
        sc.txtTitle = Build.Text("Title", setCell.transform);
        sc.itemImages = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each preview is a UI object with an Image and a Name text.
            sc.itemImages[i] = Build.UI("Item" + i, setCell.transform);
            Build.Image("Image", sc.itemImages[i].transform);
            Build.Text("Name", sc.itemImages[i].transform);
        }
        sc.With("navigationView", nav, "itemScrollView", items);
        setCell.onClick.AddListener(sc.OnPressButton);
        setCell.gameObject.SetActive(false);
        sets.With("navigationView", nav, "cellParent", Build.UI("Content", sets.transform), "cellPrefab", setCell.gameObject,
            "imgCompany", Build.Image("Company", sets.transform), "txtSeriesName", Build.Text("SeriesName", sets.transform),
            "txtCompanyName", Build.Text("CompanyName", sets.transform));
        sets.gameObject.SetActive(false);
        // One row per series.
        var top = Build.UI<PrizeTopScrollView>("TopView", canvas);
        var seriesCell = Build.Button("SeriesCell", top.transform);
        var tc = seriesCell.gameObject.AddComponent<PrizeTopCell>();
        tc.imageSeries = Build.Image("Image", seriesCell.transform);
        tc.txtTitle = Build.Text("Title", seriesCell.transform);
        tc.txtSubTitle = Build.Text("SubTitle", seriesCell.transform);
        tc.With("navigationView", nav, "listScrollView", sets);
        seriesCell.onClick.AddListener(tc.OnPressButton);
        seriesCell.gameObject.SetActive(false);
        top.With("navigationView", nav, "cellParent", Build.UI("Content", top.transform), "cellPrefab", seriesCell.gameObject);
    }

    /// <summary>
    /// A horizontal scroll of prize cells under its own canvas, controlled by
    /// AllPrizeCanvasController.
    /// </summary>
    static void PrizeList()
    {
        var canvas = Build.Canvas("AllPrizeCanvas").transform;
        var ctrl = canvas.gameObject.AddComponent<AllPrizeCanvasController>();
        var scroll = Build.UI<ScrollRect>("Scroll", canvas);
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(640, 420);
        scroll.content = (RectTransform)Build.UI("Content", scroll.transform).transform;
        scroll.vertical = false;
        var cell = Build.Button("Cell", canvas);
        var c = cell.gameObject.AddComponent<AllPrizeCell>();
        // Each cell's image starts as the prize_unknown sprite.
        c.itemImage = Build.Image("Image", cell.transform, "Art/prize_unknown");
        c.textHatena = Build.UI("Hatena", cell.transform);
        c.title = Build.Text("Title", cell.transform);
        c.desc = Build.Text("Desc", cell.transform);
        c.textCount = Build.Text("Count", cell.transform);
        cell.gameObject.SetActive(false);
        Build.Button("Back", canvas, ctrl.TappedBack);
        // The hidden cell is the template, and the scroll content is its parent.
        ctrl.With("cellParent", scroll.content.gameObject, "cellPrefab", cell.gameObject,
            "titleText", Build.Text("Title", canvas), "compText", Build.Text("Comp", canvas));
    }

    // The navigation bar that shows the pushed view's title and subtitle, with its back button.
    static NavigationController NavBar(Transform canvas)
    {
        // The bar's Back button calls nav.Pop. Its Title and SubTitle texts are wired through
        // With.
        var nav = Build.UI<NavigationController>("Navigation", canvas);
        Build.Button("Back", nav.transform, nav.Pop);
        return nav.With("txtTitle", Build.Text("Title", nav.transform), "txtSubTitle", Build.Text("SubTitle", nav.transform));
    }

    // A prize row: image, name, owned count and the goods button (owned items with a goods page).
    static PrizeItemCell ItemCell(Transform parent)
    {
        var cell = Build.UI<PrizeItemCell>("ItemCell", parent);
        var t = cell.transform;
        cell.imgItem = Build.Image("Image", t);
        cell.txtTitle = Build.Text("Title", t);
        cell.txtSubTitle = Build.Text("SubTitle", t);
        var goods = Build.Button("Goods", t, cell.TappedGoods);
        // The goods button has its own Image child, distinct from the cell's Image because its
        // parent is Goods.
        return cell.With("goodsButton", goods.gameObject, "goodsImage", Build.Image("Image", goods.transform),
            "goodsText", Build.Text("Text", goods.transform));
    }
}
