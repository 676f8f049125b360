/*
 * Tests the juice, hamburger, sandwich and paint screens, each built on the shared Canvas with the
 * CarWashTests helpers. Juice and Food build the drag-and-drop food games; Food returns a dynamic
 * value so that hamburggameC and sandwichgameC are driven through the same members. Stack runs a
 * whole burger or sandwich through its groups in order, and the drop theory checks how near the
 * target a drop must land. Paint builds the painting screen at one unit per pixel with colour and
 * glitter canvases, tool toggles and a sticker prefab; J31 checks the pixels and stickers each
 * tool leaves. Every flow ends with the complete button, which stores a texture in GameData and
 * returns to "Start".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CarWashTests;

public class FoodPaintTests : GameTest
{
    /// <summary>A sprite of w x h pixels at one pixel per unit, named.</summary>
    static Sprite Pix(int w, int h, string name = "")
    {
        // At one pixel per unit with a centred pivot, the sprite's world size equals its pixel
        // size, so the 400 x 300 canvases span 400 x 300 units.
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 1);
        s.name = name;
        return s;
    }

    /// <summary>A draggable menu item whose sprite is named as the item.</summary>
    static GameObject Item(Transform parent, string name, float x, float y)
    {
        RectTransform item = Rect(parent, name, x, y, 100, 100, typeof(Image), typeof(UGUIDrag));
        // The sprite carries the item's name; Stack expects the filled dish layer to show a sprite
        // of that same name.
        item.GetComponent<Image>().sprite = Pix(100, 100, name);
        return item.gameObject;
    }

    static Vector2 Pos(GameObject go) => go.transform.position;

    /// <summary>
    /// The button starts at y 600; the tests watch it move into view once the dish is done (-75 for
    /// juice, -80 for the food games).
    /// </summary>
    static void Complete(Action click) =>
        Rect(Canvas, "btn_complete", 0, 600, 100, 100, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => click());

    /// <summary>The juice screen on the Canvas: a fruit menu and the machine 100 px under the centre.</summary>
    static juicegameC Juice()
    {
        Scene();
        juicegameC game = Canvas.gameObject.AddComponent<juicegameC>();
        game.chooseUI = Rect(Canvas, "chooseUI", 300, 0);
        // The machine sits 100 units below the centre, and the fruit menu sits 300 to the right.
        Transform main = game.mainTrans = Rect(Canvas, "machine", 0, -100);
        foreach (string fruit in new[] { "apple", "orange" })
        {
            Item(game.chooseUI, fruit, 0, fruit == "apple" ? 300 : 150);
            Host.Register("prefab/juicegame/" + fruit, new GameObject(fruit, typeof(RectTransform)));
        }
        Rect(main, "fruit", 0, 0);
        // Slots 1 to 11 step 10 units right and 1 down; accepted fruits land in drop order, child
        // i on slot i + 1.
        for (int i = 1; i < 12; i++) Rect(main, "fruitpos/" + i, i * 10 - 60, -i);
        Rect(main, "cover", 0, 0).gameObject.SetActive(false);
        // The juice image starts transparent; its Animator state, named "1" to "3", is checked
        // after complete.
        Rect(main, "juice", 0, 0, 100, 100, typeof(Image), typeof(Animator)).GetComponent<Image>().color = Color.clear;
        Rect(main, "Animation", 0, 0).gameObject.SetActive(false);
        Complete(() => game.completeBtnClick(null));
        Ui<Image>(Canvas, "complete/juice");
        // The finished-juice panel stays hidden until the pour has played.
        Canvas.Find("complete").gameObject.SetActive(false);
        return game;
    }

    [Fact]
    public void J27_Juice()
    {
        var juices = new Texture2D[3];
        // The widths 64, 65 and 66 keep the three textures apart; J27 finds which one became
        // GameData.juiceTex.
        for (int i = 0; i < 3; i++) Host.Register("Image/juicegame/juice" + (i + 1) + "s", juices[i] = new Texture2D(64 + i, 64));
        juicegameC game = Juice();
        Host.Run(0.6f);

        // Under the machine's centre a fruit is not taken; above it and near, it falls to the next slot.
        GameObject apple = game.chooseUI.GetChild(0).gameObject, orange = game.chooseUI.GetChild(1).gameObject;
        Vector2 machine = game.mainTrans.position, menu = Pos(apple);
        // A drop 3 units below the machine's centre is refused.
        Host.DragUI(apple, menu, machine + new Vector2(0, -3));
        Transform fruits = game.mainTrans.Find("fruit");
        Assert.Equal(0, fruits.childCount);
        RectTransform complete = (RectTransform)Canvas.Find("btn_complete");
        // Before each drop the complete button is still at 600; it only moves after the fourth
        // fruit.
        foreach (GameObject fruit in new[] { apple, orange, apple, orange })    // the fourth lands before the third arrives
        {
            Assert.Equal(600, complete.anchoredPosition.y, 1);
            // (2, 3) is above the centre and within reach. The 0.2 s gaps mean that fruits are
            // dropped while earlier ones still travel, yet the slot order still follows the drop
            // order.
            Host.DragUI(fruit, Pos(fruit), machine + new Vector2(2, 3));
            Host.Run(0.2f);
        }
        Host.Run(1.1f);
        Assert.Equal(4, fruits.childCount);
        for (int i = 0; i < 4; i++) Assert.Equal(game.mainTrans.Find("fruitpos/" + (i + 1)).position, fruits.GetChild(i).position);
        // The dragged item returns to its menu spot, so the same fruit can be dropped again.
        Assert.Equal(menu, Pos(apple));
        Assert.Equal(-75, complete.anchoredPosition.y, 1);

        Host.ClickButton(complete.GetComponent<Button>());
        Assert.False(!game.mainTrans.Find("cover").gameObject.activeSelf || fruits.gameObject.activeSelf || game.chooseUI.gameObject.activeSelf);
        // IndexOf gives -1 when juiceTex is none of the three, so n becomes 0 and InRange fails.
        // If it is juices[1], n = 2 and the animator must be in state "2".
        int n = Array.IndexOf(juices, Singleton<GameData>.Instance.juiceTex) + 1;
        Assert.InRange(n, 1, 3);
        Assert.True(game.mainTrans.Find("juice").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(n.ToString()));
        // The panel and Animation are shown by 2.1 s after the click; Start loads between 3.9 and
        // 4.1 s.
        Host.Run(2.1f);
        Assert.Equal(juices[n - 1], Canvas.Find("complete/juice").GetComponent<Image>().sprite.texture);
        Assert.True(Canvas.Find("complete").gameObject.activeSelf && game.mainTrans.Find("Animation").gameObject.activeSelf);
        Host.Run(1.8f);
        Assert.NotEqual("Start", Host.ActiveScene);
        Host.Run(0.2f);
        Assert.Equal("Start", Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// The sandwich adds a bread group before the burger's four groups.
    /// </summary>
    static readonly string[] Burger = { "meat", "cheese", "green", "vegetable" }, Sandwich = { "bread", "meat", "cheese", "green", "vegetable" };
    /// <summary>
    /// The bread group fills the bread_down layer; bread_up belongs to no group and is filled when
    /// the last group is done.
    /// </summary>
    static string Layer(string group) => group == "bread" ? "bread_down" : group;

    /// <summary>A food screen: menu groups in order (the first shown; three items each, their images in
    /// Resources), the plate 200 px under the centre, the dish layers (transparent), ShareCamera.</summary>
    static dynamic Food(bool sandwich)
    {
        Scene();
        // A ShareCamera exists for the finished picture; Stack expects the stored texture to be
        // 1920 wide.
        new GameObject("ShareCamera").AddComponent<Camera>();
        dynamic game = sandwich ? Canvas.gameObject.AddComponent<sandwichgameC>() : Canvas.gameObject.AddComponent<hamburggameC>();
        foreach (string marker in new[] { "LeftBottom", "RightTop", "posY" }) Ui<RectTransform>(Canvas, marker);
        game.targetTrans = Rect(Canvas, "plate", 0, -200);
        Transform choose = game.chooseUI = Rect(Canvas, "chooseUI", 300, 0);
        Transform dish = game.dishTrans = new GameObject("dish").transform;
        // The layers start transparent, so an alpha of 0 means that a layer is not yet filled.
        foreach (string layer in new[] { "bread_down", "meat", "cheese", "green", "vegetable", "bread_up" })
            Sprite(layer, Vector3.zero, 3, 1, null, dish).GetComponent<SpriteRenderer>().color = Color.clear;
        foreach (string group in sandwich ? Sandwich : Burger)
        {
            for (int j = 0; j < 3; j++)
            {
                // Each group becomes a chooseUI child holding items group0 to group2 at y 0, 150
                // and 300; both of each item's images are registered under the game's folder.
                Item(Rect(choose, group, 0, 0), group + j, 0, 150 * j);
                foreach (string image in new[] { group + j, group + j + "2" })
                    Host.Register((sandwich ? "Image/sandwichgame/" : "Image/hamburggame/") + image, Pix(10, 10, image));
            }
            // Only the first group's menu starts active.
            choose.Find(group).gameObject.SetActive(group == choose.GetChild(0).name);
        }
        Complete(() => game.completeBtnClick(null));
        return game;
    }

    static void Stack(bool sandwich, string texField)
    {
        string[] groups = sandwich ? Sandwich : Burger;
        dynamic game = Food(sandwich);
        Transform choose = game.chooseUI, dish = game.dishTrans, plate = game.targetTrans;
        Host.Run(0.6f);

        // A drop beside the plate is not taken; a later group cannot be reached before its turn.
        GameObject first = choose.GetChild(0).GetChild(1).gameObject;
        Vector2 slot = Pos(first);
        // A drop 200 units above the plate is refused, and an item from the still-hidden second
        // group is refused even on the plate.
        Host.DragUI(first, slot, (Vector2)plate.position + new Vector2(0, 200));
        Host.DragUI(choose.GetChild(1).GetChild(0).gameObject, slot, plate.position);
        Host.Run(1.1f);
        Assert.Equal(0, dish.Find(Layer(groups[0])).GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0, dish.Find(groups[1]).GetComponent<SpriteRenderer>().color.a);

        // Each group in turn fills its layer with the image of the item dropped and brings the next group.
        for (int i = 0; i < groups.Length; i++)
        {
            // i % 3 uses a different item per group; for the burger these are meat0, cheese1,
            // green2 and vegetable0.
            GameObject item = choose.GetChild(i).GetChild(i % 3).gameObject;
            // (1, -2) lies within 3 units of the plate.
            Host.DragUI(item, Pos(item), (Vector2)plate.position + new Vector2(1, -2));
            Host.Run(1.1f);
            SpriteRenderer sr = dish.Find(Layer(groups[i])).GetComponent<SpriteRenderer>();
            Assert.Equal((item.name, 1f), (sr.sprite.name, sr.color.a));
            bool last = i == groups.Length - 1;
            // A finished group's menu is hidden and the next one shown; the last group's menu
            // stays.
            Assert.Equal(last, choose.GetChild(i).gameObject.activeSelf);
            Assert.True(last || choose.GetChild(i + 1).gameObject.activeSelf);
            // bread_up stays transparent until every group is done.
            Assert.True(last || dish.Find("bread_up").GetComponent<SpriteRenderer>().color.a == 0);
        }
        Host.Run(1.1f);
        SpriteRenderer top = dish.Find("bread_up").GetComponent<SpriteRenderer>();
        Assert.Equal(1, top.color.a);
        // The top bread uses "bread02" for the sandwich; the burger's top sprite has an empty
        // name.
        Assert.Equal(sandwich ? "bread02" : "", top.sprite.name);
        Assert.Equal(-80, ((RectTransform)Canvas.Find("btn_complete")).anchoredPosition.y, 1);

        Host.ClickButton(Canvas.Find("btn_complete").GetComponent<Button>());
        Host.Frame();
        // texField names the GameData field, hamburgTex or sandwichTex, which is read by
        // reflection.
        Assert.Equal(1920, ((Texture2D)typeof(GameData).GetField(texField).GetValue(Singleton<GameData>.Instance)).width);
        Assert.Equal("Start", Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J28_Hamburger() => Stack(false, "hamburgTex");

    [Fact]
    public void J29_Sandwich() => Stack(true, "sandwichTex");

    /// <summary>A drop counts near the target only: hamburger and sandwich within 3 units of the plate,
    /// juice within 5 of the machine and above its centre.</summary>
    [Theory]
    [InlineData("hamburg", 2.9f, 0f, true)]
    [InlineData("hamburg", 0f, 3.1f, false)]
    [InlineData("sandwich", -2.1f, -2.1f, true)]
    [InlineData("sandwich", 3.1f, 0f, false)]
    [InlineData("juice", 0f, 4.9f, true)]
    [InlineData("juice", 3.6f, 3.6f, false)]
    [InlineData("juice", 3f, -0.5f, false)]
    public void Food_DropCountsOnlyNearTheTarget(string game, float dx, float dy, bool taken)
    {
        // Worked distances: sandwich (-2.1, -2.1) is 2.97 from the plate and is taken; juice (3.6,
        // 3.6) is 5.09 from the machine and is refused; juice (3, -0.5) is in reach but below the
        // centre, so it is refused.
        juicegameC juice = game == "juice" ? Juice() : null;
        dynamic food = juice != null ? null : Food(game == "sandwich");
        Transform choose = juice?.chooseUI ?? food.chooseUI, target = juice?.mainTrans ?? food.targetTrans;
        Host.Run(0.6f);
        // Juice items sit directly under chooseUI; food items sit one level deeper, under their
        // group.
        Transform item = juice != null ? choose.GetChild(0) : choose.GetChild(0).GetChild(0);
        Host.DragUI(item.gameObject, item.position, (Vector2)target.position + new Vector2(dx, dy));
        Host.Run(0.6f);
        // A taken juice drop adds a fruit child; a taken food drop hides the first group's menu.
        Assert.Equal(taken, juice != null ? target.Find("fruit").childCount == 1 : !choose.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    static Toggle Toggle(string path, float x, string sprite, Action<Toggle> handler)
    {
        // Toggles sit in a row at y 400. The listener passes the toggle itself, so the handler
        // knows which one changed.
        Toggle t = Rect(Canvas, path, x, 400, 100, 100, typeof(Toggle)).GetComponent<Toggle>();
        if (sprite != null) Ui<Image>(t.transform, "Background").sprite = Pix(10, 10, sprite);
        t.onValueChanged.AddListener(_ => handler(t));
        return t;
    }

    static ScribblePainter Painter(Transform node, string name)
    {
        var canvas = new GameObject(name, typeof(SpriteRenderer));
        // SetParent(false) keeps the local position at zero, so the canvas sits on the node at the
        // picture's centre.
        canvas.transform.SetParent(node, false);
        canvas.GetComponent<SpriteRenderer>().sprite = Pix(400, 300);
        return canvas.AddComponent<ScribblePainter>();
    }

    /// <summary>The paint screen (one unit per pixel): the 400 x 300 picture at the centre with its colour and
    /// glitter canvases, toggles at the top left, the sticker bar at the bottom, the sticker prefab.</summary>
    static paintgameC Paint()
    {
        PixelScene();
        new GameObject("ShareCamera").AddComponent<Camera>();
        // Single-colour 8 x 8 glitter textures; gold (255, 215, 0) is the colour expected on the
        // glitter canvas.
        Host.Register("Image/paintgame/Twinkle/red", Tex(8, 8, Color.red));
        Host.Register("Image/paintgame/Twinkle/gold", Tex(8, 8, new Color32(255, 215, 0, 255)));
        paintgameC game = Canvas.gameObject.AddComponent<paintgameC>();
        Ui<RectTransform>(Canvas, "LeftBottom");
        Ui<RectTransform>(Canvas, "RightTop");
        game.bodyTrans = new GameObject("body").transform;
        // (960, 540) is the screen centre under PixelScene's camera.
        game.bodyTrans.position = new Vector3(960, 540);
        // The picture is on the "Pattern" layer, the same layer a placed sticker's collider ends
        // up on.
        GameObject target = Sprite("target", game.bodyTrans.position, 1, 1, "Pattern", game.bodyTrans);
        target.GetComponent<SpriteRenderer>().sprite = Pix(400, 300);
        new GameObject("stickers").transform.SetParent(game.bodyTrans, false);

        game.scribbleNode = new GameObject("scribble").transform;
        game.scribbleNode.position = new Vector3(960, 540);
        var colour = Ui<ScribbleColorPartTest>(game.scribbleNode, "ScribbleColorTest");
        colour.painter = Painter(game.scribbleNode, "ScribbleColorCanvas");
        // Only the fourth entry holds a texture: a 32 x 32 white brush.
        colour.penTexs = new Texture[] { null, null, null, Tex(32, 32, Color.white) };
        Ui<ScribleTexturePartTest>(game.scribbleNode, "ScribbleTextureTest").painter = Painter(game.scribbleNode, "ScribbleTextureCanvas");

        game.drawPartical = new GameObject("drawParticle").AddComponent<ParticleSystem>().transform;
        game.nextParticle = new GameObject("next").transform;
        game.barBoxTrans = Rect(Canvas, "bar", -800, 300);
        ToggleGroup tools = Rect(Canvas, "tools", 0, 0, 100, 100, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        foreach (string tool in new[] { "Pen", "Twinkle", "Sticker" })
        {
            // The per-tool bars start hidden; choosing a tool toggle decides which bar shows.
            Rect(game.barBoxTrans, tool, 0, 0).gameObject.SetActive(false);
            Toggle("tools/" + tool, -900, null, game.OnToggleChange).group = tools;
        }
        Toggle("pens/blue", -700, "blue", game.OnPenSelect);
        Toggle("twinkles/gold", -600, "gold", game.OnTwinkleSelect);

        game.stickerContent = Rect(Canvas, "stickerBar", 0, -440, 1920, 200);
        // The star is a kinematic trigger, so it gets contacts while it is dragged over colliders.
        GameObject star = Trigger(Item(game.stickerContent, "star", 0, 0).transform).gameObject;
        star.AddComponent<ScrollRectDragItem>();
        star.AddComponent<UGUIDragerCheck>();

        // A sticker: a draggable sprite whose "collider" child reports the picture it is on.
        var sticker = new GameObject("stickerstar", typeof(SpriteRenderer));
        sticker.GetComponent<SpriteRenderer>().sortingOrder = 10;
        // The "collider" child is an 80 x 80 trigger that reports the picture the sticker lies on.
        var trigger = new GameObject("collider", typeof(TriggerEvent));
        trigger.transform.SetParent(sticker.transform);
        trigger.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        Host.Register("prefab/Sticker/stickerstar", sticker);
        foreach (Type t in new[] { typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Sticker), typeof(SpriteDrag) }) sticker.AddComponent(t);
        sticker.GetComponent<Rigidbody2D>().isKinematic = true;
        return game;
    }

    static Color32 Pixel(paintgameC game, string canvas, int x, int y) =>
        ((Texture2D)game.scribbleNode.Find(canvas).GetComponent<SpriteRenderer>().sprite.texture).GetPixels32()[y * 400 + x];

    static void Set(string toggle) => Host.SetToggle(Canvas.Find(toggle).GetComponent<Toggle>(), true);

    [Fact]
    public void J31_Paint()
    {
        Singleton<GameData>.Instance.IsFirstInGame = false;
        paintgameC game = Paint();
        Host.Frame();

        // Pen: blue over the picture's pixels (100..200, 200); the particle follows the pen.
        Set("tools/Pen");
        Set("pens/blue");
        // The stroke runs from world (860, 590) to (960, 590). Less the picture's bottom-left
        // corner (760, 390), that is pixels x 100 to 200 on row 200.
        Drag(At(-100, 50), At(0, 50));
        Assert.Equal(At(0, 50), (Vector2)game.drawPartical.position);
        // The particle ends where the pen stopped and is no longer playing after release.
        Assert.False(game.drawPartical.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(new Color32(3, 67, 223, 255), Pixel(game, "ScribbleColorCanvas", 150, 200));
        // Row 100 lies off the stroke and stays white.
        Assert.Equal(new Color32(255, 255, 255, 255), Pixel(game, "ScribbleColorCanvas", 150, 100));

        // Glitter (gold) over the same line replaces the pen colour there.
        Set("tools/Twinkle");
        Set("twinkles/gold");
        // Choosing Twinkle hides the Pen bar.
        Assert.False(game.barBoxTrans.Find("Pen").gameObject.activeSelf);
        Drag(At(-100, 50), At(0, 50));
        Assert.Equal(new Color32(255, 215, 0, 255), Pixel(game, "ScribbleTextureCanvas", 150, 200));
        // Glitter clears the colour canvas at those pixels to alpha 0.
        Assert.Equal(0, Pixel(game, "ScribbleColorCanvas", 150, 200).a);

        // Stickers: none from a drop beside the picture, one from a drop on it; it stays when moved within
        // the picture and is removed when dragged off it.
        Set("tools/Sticker");
        GameObject star = game.stickerContent.Find("star").gameObject;
        Transform stickers = game.bodyTrans.Find("stickers");
        Host.DragUI(star, Pos(star), At(-500, 300));
        Assert.Equal(0, stickers.childCount);
        Host.DragUI(star, Pos(star), At(50, -50));
        Transform placed = stickers.GetChild(0);
        Assert.Equal(star.GetComponent<Image>().sprite, placed.GetComponent<SpriteRenderer>().sprite);
        // The placed sticker uses the star's sprite and sits exactly at the drop point.
        Assert.Equal(At(50, -50), (Vector2)placed.position);
        Assert.Equal(LayerMask.NameToLayer("Pattern"), placed.Find("collider").gameObject.layer);
        // A move within the picture keeps the sticker; a drag to (-600, 300), off the picture,
        // removes it.
        Drag(At(50, -50), At(120, 0));
        Host.Run(0.3f);
        Assert.Equal(1, stickers.childCount);
        Drag(At(50, -50), At(-600, 300));
        Assert.Equal(0, stickers.childCount);

        // Complete keeps the ShareCamera picture, and the station's Picture shows it.
        Host.Scenes["Start"] = () => new GameObject("Picture", typeof(SpriteRenderer)).AddComponent<Picture>();
        game.completeBtnClick(null);
        Host.Frame();
        Host.Frame();
        Transform picture = GameObject.Find("Picture").transform;
        Assert.Equal(Singleton<GameData>.Instance.drawTex, picture.GetComponent<SpriteRenderer>().sprite.texture);
        // The picture is scaled by 400 / 1920, the picture's width over the 1920-wide capture.
        Assert.Equal(400f / 1920, picture.localScale.x, 4);
        Assert.Empty(Host.Exceptions);
    }
}
