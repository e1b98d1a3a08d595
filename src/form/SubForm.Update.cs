/*
 * Runs one frame of a SubForm and picks a branch by type_, so one class serves as dialogs, menus,
 * lists, buy and sell screens, settings, manual, save, the ending tally and the ship, trade and
 * research screens. Each branch reads input from canvas_ (repeat checks for cursor moves, pulse
 * checks for confirm) and soft labels through apdat_. It updates selection and scroll fields,
 * changes game state held in apdat_, and opens or closes forms through formMan_. A child form is
 * kept in dialog_ when pushed; on a later frame, after the child has popped, the parent reads that
 * child's result_, ship_, value1_ or autoTour_ and then sets dialog_ to null.
 * main.AppData.ERR_FORM_LINE is set to a numbered marker as each branch moves forward, which shows
 * how far the current frame got.
 */
using System;
using System.Linq;
using game;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using surface;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Called once per frame while this form is active. The return value is usually whatever
        /// formMan_.Push, Pop or another call returned; a frame that reaches the end without any of
        /// those returns true. base.Update runs first, so the shared frame work finishes before any
        /// branch-specific input is handled.
        /// </summary>
        public override bool Update()
        {
            // 基本フレーム処理
            base.Update();
            // fm is the FormManager singleton. Only the TYPE_DIALOG / TYPE_NO_MYMENU branch pops
            // through it; every other branch goes through formMan_.
            FormManager fm = FormManager.GetInstance();

            // 他のフォームの上側にあり続ける
            untilActiveHide_ = false;

            // 初回SE演奏
            if (se_ != -1)
            {
                // se_ holds a sound effect index, and -1 means none; it plays only on the first
                // Update after being set.
                apdat_.PlaySe(se_);
            }
            // Clearing se_ right away keeps the effect from playing again on later frames.
            se_ = -1;

            // The marker goes back to 0 at the start of each frame. Branches then raise it as they
            // pass checkpoints.
            main.AppData.ERR_FORM_LINE = 0;

            // Plain dialogs and the TYPE_NO_MYMENU prompt use the same handling: a row of buttons
            // moved with left and right, confirmed with B or cancelled with soft label 3.
            if (type_ == TYPE_DIALOG || type_ == TYPE_NO_MYMENU)
            {
                // メッセージ枠
                // ---------------
                textLay_.Frame();

                // Only one of right, left, B or cancel is handled per frame, because the input
                // checks form an else-if chain.
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    // Moving right wraps from the last button back to the first. With two buttons,
                    // select_ 1 becomes (1+1)%2 = 0.
                    select_ = (select_ + 1) % selectButtons_.Length;
                }
                else if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    // The button count is added before the modulo because C# % keeps a negative
                    // sign. With two buttons, select_ 0 becomes (0-1+2)%2 = 1, not -1.
                    select_ = (select_ - 1 + selectButtons_.Length) % selectButtons_.Length;
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 入力してる時
                    result_ = select_;
                    // result_ is written before the pop, so a parent that kept this form in
                    // dialog_ sees the chosen button index on its next frame.
                    fm.Pop();
                    // In the TYPE_NO_MYMENU prompt, the first button also opens
                    // main.AppData.SITE_URL in a browser after the form has closed.
                    if (type_ == TYPE_NO_MYMENU && result_ == 0)
                    {
                        // サイトを開く
                        bririlin.unity.ui.Canvas.OpenBrowser(main.AppData.SITE_URL);
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    // 入力してない時
                    result_ = -1;
                    // Cancelling leaves result_ at -1. Several parents below treat -1 as no
                    // choice, for example the trade and auto-tour branches.
                    fm.Pop();
                }
                main.AppData.ERR_FORM_LINE = 1;
            }
            else if (type_ == TYPE_MAIN_MENU)
            {
                // 陸地右メニューの時
                // ---------------
                if (menuIn_)
                {
                    main.AppData.ERR_FORM_LINE = 2;

                    // メニューの中
                    if (menus_[select_][0] == MENU_PLANT)
                    {
                        // 商品を追加するメニュー
                        int menuMax = main.AppData.ClampMax(apdat_.save_.ints[13], apdat_.save_.ints[13]);
                        if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                        {
                            // Up wraps from the first slot to the last: with menuMax 3,
                            // menuInSelect_ 0 becomes 2.
                            menuInSelect_ = (menuInSelect_ - 1 + menuMax) % menuMax;
                        }
                        if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                        {
                            // Down wraps from the last slot to the first: with menuMax 3,
                            // menuInSelect_ 2 becomes (2+1+3)%3 = 0.
                            menuInSelect_ = (menuInSelect_ + 1 + menuMax) % menuMax;
                        }

                        // 初回にチュートリアルイベントをやって終了する
                        if (!apdat_.CheckAlreadyEvent(4))
                        {
                            // Until event 4 has run once, this submenu starts that event and
                            // returns its result, so B and soft-label input are ignored that
                            // frame. The cursor keys above have already been handled by then.
                            return apdat_.ExecEvent(4, null);
                        } // チュートリアル処理

                        if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                        {
                            // 物流設定画面へ
                            SubForm form = new SubForm(TYPE_COMMODITY_SELECT, 0, -7);
                            // The commodity selection form gets the demand figures and the index
                            // of the slot being edited. It later passes that slot index to
                            // ChangeCommoditySlot.
                            form.planPlantNowDemand_ = planPlantNowDemand_;
                            form.planPlantAvgDemand_ = planPlantAvgDemand_;
                            form.commoditySlot_ = menuInSelect_;
                            return formMan_.Push(form);
                        }
                        else if (apdat_.IsPushSoftLabel(23) || menuPlantFlg_)
                        {
                            // 取引する／しない
                            int[] commoditySlot = apdat_.commoditySlot_[menuInSelect_];
                            // Each commodity slot entry is an int pair: [0] is the commodity id,
                            // with -1 for an empty slot, and [1] is a 0/1 switch. The switch only
                            // flips when a commodity is assigned.
                            if (commoditySlot[0] != -1)
                            {
                                // (x+1)%2 turns 0 into 1 and 1 into 0.
                                commoditySlot[1] = (commoditySlot[1] + 1) % 2;
                            }
                            // menuPlantFlg_ is cleared here, so a toggle requested through that
                            // flag happens only once.
                            menuPlantFlg_ = false;
                        }
                    }
                    else if (menus_[select_][0] == MENU_MATERIAL)
                    {
                        // 材料輸入
                        int menuMax2 = materialList_.Length;
                        if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                        {
                            // The material submenu has one row per entry of materialList_ and
                            // wraps at both ends, the same way the plant submenu does.
                            menuInSelect_ = (menuInSelect_ - 1 + menuMax2) % menuMax2;
                        }
                        if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                        {
                            menuInSelect_ = (menuInSelect_ + 1 + menuMax2) % menuMax2;
                        }
                        if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                        {
                            int materialId = materialList_[menuInSelect_];
                            Country materialCountry = apdat_.countries_[apdat_.materialCountry_[materialId]];
                            SubForm form = new SubForm(TYPE_MATERIAL, 0, 10);
                            java.util.Vector materialList2 = new java.util.Vector();
                            // Builds the list for the TYPE_MATERIAL form from the five material
                            // ids the player has found, and puts that form's cursor on the
                            // material chosen here. If findItems_ is true for ids 0, 2 and 3 and
                            // materialId is 2, the list is [0,2,3] and selectMaterial_ is 1.
                            for (int i = 0; i < 5; i++)
                            {
                                if (apdat_.findItems_[i])
                                {
                                    if (i == materialId)
                                    {
                                        // Reading Size() before AddElement gives the index the
                                        // element is about to get.
                                        form.selectMaterial_ = materialList2.Size();
                                    }
                                    materialList2.AddElement(new java.lang.JInteger(i));
                                }
                            }
                            // The Vector of boxed integers is turned into an int array for the
                            // pushed form.
                            form.materialList_ = apdat_.IntegerVectorToIntAry(materialList2);
                            return formMan_.Push(form);
                        }
                    }
                    main.AppData.ERR_FORM_LINE = 3;

                    // 戻る
                    if (apdat_.IsPushSoftLabel(3) || canvas_.CheckKeyPulse(Canvas.KEY_LEFT))
                    {
                        // Leaving the inner menu puts the inner cursor back at 0 and restores this
                        // form type's normal soft labels from softLabels_[type_].
                        menuIn_ = false; menuInSelect_ = 0;
                        int[] softs = softLabels_[type_];
                        SetSoftLabel(main.AppData.softLabels_[softs[0]], main.AppData.softLabels_[softs[1]], null, null);
                        // GamePad mode_ is written by the first row of the TYPE_CONFIG screen.
                        // When it is not 0, going back from the inner menu also closes this form.
                        if (GamePad.GetInstance().mode_ != 0)
                        {
                            return base.Pop();
                        }
                    }
                    main.AppData.ERR_FORM_LINE = 4;
                }
                else
                {
                    // メニューの外
                    int[] menu = FrameMenu();
                    // FrameMenu returns null on frames with no confirmed entry; otherwise element
                    // 0 of the returned array is the entry's kind.
                    if (menu != null)
                    {
                        int type = menu[0];
                        if (type == MENU_BUILD)
                        {
                            // 目安箱
                            SubForm form = new SubForm(TYPE_BUILD_SELECT, 0, 0);
                            // The flag is set on the new form before it is pushed.
                            form.untilActiveHide_ = true;
                            // The form is pushed before the first-use check, so event 6 starts
                            // with the build menu already open.
                            formMan_.Push(form);
                            // 初回イベント
                            if (!apdat_.CheckAlreadyEvent(6))
                            {
                                return apdat_.ExecEvent(6, null);
                            }
                        }
                        else if (type == MENU_INFO)
                        {
                            // 右メニュー「港」
                            formMan_.Push(new SubForm(TYPE_PORT_MENU, x_ + 54, y_ + 29 * select_));
                        }
                        else if (type == MENU_PLANT)
                        {
                            // 右メニュー「物流」
                            menuIn_ = true; menuInSelect_ = 0;
                            // The plant entry opens its inner list in place instead of pushing a
                            // form. The left soft label becomes label 23, the one the inner menu
                            // checks to toggle a slot.
                            int[] soft = softLabels_[type_];
                            SetSoftLabel(main.AppData.softLabels_[23], main.AppData.softLabels_[soft[1]], null, null);
                        }
                        else if (type == MENU_MATERIAL)
                        {
                            // 右メニュー「材料」
                            menuIn_ = true; menuInSelect_ = 0;
                            // The material entry also opens in place, with label 0 on the left
                            // soft key.
                            int[] soft = softLabels_[type_];
                            SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[soft[1]], null, null);
                        }
                        else if (type == MENU_SYSTEM)
                        {
                            // 右メニュー「設定」
                            formMan_.Push(new SubForm(TYPE_SYSTEM_MENU, x_ + 54, y_ + 19 * select_ + 1));
                        }
                    }
                    else if (apdat_.IsPushSoftLabel(7))
                    {
                        // Soft label 7 opens the save screen straight from the main menu.
                        return formMan_.Push(new SubForm(TYPE_SAVE)); // save
                    }
                    main.AppData.ERR_FORM_LINE = 5;
                }
                // メニュー(陸地右メニュー)
            }
            else if (type_ == TYPE_SYSTEM_MENU)
            {
                // 設定メニュー
                // ---------------
                main.AppData.ERR_FORM_LINE = 6;
                // dialog_ here is the exit confirmation pushed below. If result_ is 0, the first
                // button was chosen and every form is removed; any other answer drops the dialog
                // so the menu stays open.
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 0)
                    {
                        return formMan_.RemoveAllForms();
                    }
                    dialog_ = null;
                }
                int[] menu = FrameMenu();
                if (menu != null)
                {
                    int type = menu[0];
                    if (type == MENU_SAVE)
                    {
                        // 保存
                        RemoveAllMenuForms();
                        // The open menu forms are removed before the chosen screen is pushed. The
                        // save, config, manual and ranking entries all follow this pattern.
                        return formMan_.Push(new SubForm(TYPE_SAVE));
                    }
                    else if (type == MENU_CONFIG)
                    {
                        // 情報集
                        RemoveAllMenuForms();
                        return formMan_.Push(new SubForm(TYPE_CONFIG));
                    }
                    else if (type == MENU_TUTORIAL)
                    {
                        // マニュアル
                        RemoveAllMenuForms();
                        return formMan_.Push(new SubForm(TYPE_MANUAL));
                    }
                    else if (type == MENU_RANKING)
                    {
                        // ランキング
                        RemoveAllMenuForms();
                        return formMan_.Push(new system.form.RankingForm());
                    }
                    else if (type == MENU_EXIT)
                    {
                        // 終了
                        dialog_ = MakeDialog(LT("结束游戏"), LT("是\t否"), 1);
                        // The exit prompt is kept in dialog_, so the check at the top of this
                        // branch can read its answer once it closes.
                        return formMan_.Push(dialog_);
                    }
                }
                // ---------------
            }
            else if (type_ == TYPE_MAP_MENU)
            {
                // 船→港
                // ---------------------
                main.AppData.ERR_FORM_LINE = 7;
                // dialog_ is the ship selection list pushed by the battle or tour entry below. Its
                // ship_ is the chosen ship, or null after a cancel.
                if (dialog_ != null)
                {
                    Ship ship = dialog_.ship_;
                    dialog_ = null;
                    if (ship == null)
                    {
                        // A cancelled selection closes this map menu as well.
                        return formMan_.Pop();
                    }
                    if (ship.IsWarShip())
                    {
                        // 離港
                        int[] target = apdat_.GetSelectMapObject();
                        // GetSelectMapObject's element 1 indexes enemies_. That enemy becomes the
                        // warship's target.
                        ship.DepartureConquest(apdat_.enemies_[target[1]]);
                        // The map menu is popped before the notice is pushed, so closing the
                        // notice returns to the screen beneath the menu.
                        formMan_.Pop();
                        return formMan_.Push(MakeDialog(LT("<0>\n做好了离港准备", ship.name_)));
                    }
                    else if (ship.IsPassengerShip())
                    {
                        // 離港
                        ship.DepartureTour(country_);
                        // A passenger ship leaves on a tour to the country this menu was opened
                        // for.
                        formMan_.Pop();
                        return formMan_.Push(MakeDialog(LT("<0>\n做好了离港准备", ship.name_)));
                    }
                }

                int[] menu = FrameMenu();
                main.AppData.ERR_FORM_LINE = 8;
                if (menu != null)
                {
                    int type = menu[0];
                    if (type == MENU_IMPORT)
                    {
                        // 資源
                        int materialMerchantCountry = -1;
                        // Looks for the index whose product_ value is 100. If several match, the
                        // last one wins; if none match, the value stays -1. That single value is
                        // the whole material list of the pushed form.
                        for (int i = 0; i < country_.product_.Length; i++)
                        {
                            if (country_.product_[i] == 100)
                            {
                                materialMerchantCountry = i;
                            }
                        }
                        SubForm form = new SubForm(TYPE_MATERIAL, 0, 10);
                        form.materialList_ = new int[] { materialMerchantCountry };
                        return formMan_.Push(form);
                    }
                    else if (type == MENU_BATTLE)
                    {
                        // 战斗舰出航
                        java.util.Vector shipsList = new java.util.Vector();
                        // The loop counts empty slots of country 0 and, in the same pass, collects
                        // the slot indices of idle warships.
                        int unitShipCount = 0;
                        for (int i = 0; i < apdat_.countries_[0].shipSlot_.Length; i++)
                        {
                            Ship s = apdat_.countries_[0].shipSlot_[i];
                            if (s == null)
                            {
                                unitShipCount++;
                            }
                            if (s != null && s.IsIdle() && s.IsWarShip())
                            {
                                shipsList.AddElement(new java.lang.JInteger(i));
                            }
                        }
                        if (shipsList.Size() == 0)
                        {
                            // 待機してる船がいない
                            string msg = LT("没有待机中的战斗舰");
                            // The hint about buying a ship is added only when at least one slot is
                            // empty.
                            if (unitShipCount > 0)
                            {
                                msg += LT("\n船要在菜单的船舶中购买");
                            }
                            // The three outcomes are checked in order: no idle warship first, then
                            // a missing map chip 14, and only then is the ship list opened as
                            // dialog_.
                            formMan_.Push(MakeDialog(msg));
                        }
                        else if (!apdat_.port_.IsExistChip(14))
                        {
                            // 軍事連絡所がない
                            formMan_.Push(MakeDialog(LT("要想让战斗舰离港\n请先建造军港")));
                        }
                        else
                        {
                            // フォームを出す
                            dialog_ = new SubForm(TYPE_SHIP_SELECT, 0, 0);
                            // The pushed list holds slot indices into countries_[0].shipSlot_, and
                            // the selection branch reads them back the same way.
                            dialog_.shipList_ = apdat_.IntegerVectorToIntAry(shipsList);
                            formMan_.Push(dialog_);
                        }
                        // Event 12 runs the first time this entry is used, whichever of the three
                        // outcomes came first.
                        if (!apdat_.CheckAlreadyEvent(12)) { apdat_.ExecEvent(12, null); }
                        // This branch returns false, while the matching tour branch below returns
                        // the result of Push.
                        return false;
                    }
                    else if (type == MENU_TOUR)
                    {
                        // 旅客船出航
                        java.util.Vector shipsList = new java.util.Vector();
                        // The same scan as the battle entry, but it collects idle passenger ships.
                        // Here the map chip that must exist is 26.
                        int unitShipCount = 0;
                        for (int i = 0; i < apdat_.countries_[0].shipSlot_.Length; i++)
                        {
                            Ship s = apdat_.countries_[0].shipSlot_[i];
                            if (s == null)
                            {
                                unitShipCount++;
                            }
                            if (s != null && s.IsIdle() && s.IsPassengerShip())
                            {
                                shipsList.AddElement(new java.lang.JInteger(i));
                            }
                        }
                        if (shipsList.Size() == 0)
                        {
                            // 待機してる船がいない
                            string msg = LT("没有待机中的旅客船");
                            if (unitShipCount > 0)
                            {
                                msg += LT("\n船要在菜单的船舶中购买");
                            }
                            return formMan_.Push(MakeDialog(msg));
                        }
                        else if (!apdat_.port_.IsExistChip(26))
                        {
                            // 旅客ターミナルがない
                            return formMan_.Push(MakeDialog(LT("要想进行观光的话\n请先建造旅客中心")));
                        }
                        else
                        {
                            // フォームを出す
                            dialog_ = new SubForm(TYPE_SHIP_SELECT, 0, 0);
                            dialog_.shipList_ = apdat_.IntegerVectorToIntAry(shipsList);
                            return formMan_.Push(dialog_);
                        }
                    }
                    else if (type == MENU_TRADE)
                    {
                        // 貿易
                        SubForm form = new SubForm(TYPE_TRADE, 0, 0);
                        // The trade form is tied to the country this map menu belongs to.
                        form.country_ = country_;
                        return formMan_.Push(form);
                    }
                }
                main.AppData.ERR_FORM_LINE = 9;

                // --------------------------
            }
            else if (type_ == TYPE_SHIP_MENU)
            {
                // 船メニュー
                // ---------------
                main.AppData.ERR_FORM_LINE = 10;
                int[] menu = FrameMenu();
                if (menu != null)
                {
                    int type = menu[0];
                    // Discarding from the ship menu. A ship already marked for destruction is
                    // refused; an idle ship is removed right away; any other ship gets a delayed
                    // removal.
                    if (type == MENU_DESTROY)
                    {
                        // 船放棄
                        if (ship_.reservedDestroy_)
                        {
                            return formMan_.Push(MakeDialog(LT("已经有预约了")));
                        }
                        else if (ship_.IsIdle())
                        {
                            // 待機中ならそのまま削除
                            ship_.RemoveShip();
                            formMan_.Pop();
                            return formMan_.Push(MakeDialog(LT("放弃了<0>", ship_.name_)));
                        }
                        else
                        {
                            // 待機中以外ならソフトリスト削除して次に船が作れるようにして消滅を予約する
                            Ship[] slot = apdat_.countries_[ship_.homeCountry_].shipSlot_;
                            // Clears every reference to the ship in its home country's slot array,
                            // which frees the slot for a new ship while the ship itself keeps
                            // running until its reserved removal.
                            for (int i = 0; i < slot.Length; i++)
                            {
                                if (slot[i] == ship_)
                                {
                                    slot[i] = null;
                                }
                            }
                            // A ship with hp left is brought down to 1 hp. A ship at 0 hp or below
                            // is left as it is.
                            if (ship_.hp_ > 0)
                            {
                                ship_.hp_ = 1;
                            }
                            ship_.reservedDestroy_ = true;
                            formMan_.Pop();
                            return formMan_.Push(MakeDialog(LT("放弃了<0>", ship_.name_)));
                        }
                    }
                    else if (type == MENU_TOUR)
                    {
                        // 観光旅行
                        if (!apdat_.port_.IsExistChip(26))
                        {
                            // 旅客とーみなるがない
                            return formMan_.Push(MakeDialog(LT("要进行观光旅行\n需要有旅客中心")));
                        }
                        else if (!ship_.IsIdle())
                        {
                            // 待機してない
                            return formMan_.Push(MakeDialog(LT("能进行观光旅行的\n只有待机状态的船")));
                        }
                        else
                        {
                            // 大丈夫ならフォームを出す
                            SubForm form = new SubForm(TYPE_TOUR_SELECT, 0, 20);
                            // The tour selection form is given the ship. With ship_ set, that form
                            // starts the tour itself through StartTour when confirmed.
                            form.ship_ = ship_;
                            // The ship menu is popped first, so the tour selection replaces it.
                            formMan_.Pop();
                            return formMan_.Push(form);
                        }
                    }
                }
                // ---------------
            }
            else if (type_ == TYPE_SAVE_MENU)
            {
                // 保存画面
                // ---------------
                main.AppData.ERR_FORM_LINE = 11;
                // dialog_ is the overwrite or delete confirmation. If result_ is 0, this form
                // closes with result_ still at 1 or 2 as set below, so the caller learns which
                // action was confirmed.
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 0)
                    {
                        return formMan_.Pop();
                    }
                    dialog_ = null;
                }
                main.AppData.ERR_FORM_LINE = 12;
                int[] menu = FrameMenu();
                if (menu != null)
                {
                    int type = menu[0];
                    if (type == MENU_CONTINUE)
                    {
                        // 全部戻る
                        result_ = 0;
                        // Continue closes with result_ 0 and asks for no confirmation.
                        return formMan_.Pop();
                    }
                    else if (type == MENU_NEWGAME)
                    {
                        // 上書き
                        result_ = 1;
                        // result_ is set before the confirmation opens. If the player then
                        // declines, result_ stays at 1 until another choice changes it.
                        dialog_ = MakeDialog(LT("覆盖当前存档"), LT("是\t否"), 1);
                        return formMan_.Push(dialog_);
                    }
                    else if (type == MENU_DELETE)
                    {
                        // 削除
                        result_ = 2;
                        dialog_ = MakeDialog(LT("删除当前存档"), LT("是\t否"), 1);
                        return formMan_.Push(dialog_);
                    }
                }
                // Soft label 3 closes the save menu with result_ -1.
                if (apdat_.IsPushSoftLabel(3))
                {
                    // キャンセル
                    result_ = -1;
                    return formMan_.Pop();
                }
                // メニュー ---------------
            }
            else if (type_ == TYPE_BUILD_SELECT)
            {
                // 建物設置メニュー
                // -------------
                if (showNum_ <= 0)
                {
                    // A build menu with nothing to show does nothing and reports true.
                    return true;
                }
                // All forms are drawn from inside this update.
                formMan_.DrawAllForms();
                main.AppData.ERR_FORM_LINE = 13;
                int frameMax = 3;
                // Input is ignored until frame_ has reached 3.
                if (frame_ >= frameMax)
                {
                    // end is the highest index the cursor may reach in the two-column grid. It
                    // starts at the last cell of the visible rows, is raised to the last entry if
                    // the list is longer, then made odd so the right column of the last row
                    // counts. With showNum_ 4 and 11 entries: 7, then 10, then 11.
                    int end = showNum_ * 2 - 1;
                    if (buildList_[buildCategory_].Length - 1 > end)
                    {
                        end = buildList_[buildCategory_].Length - 1;
                    }
                    if (end % 2 == 0)
                    {
                        end += 1;
                    }
                    // direction is -1 or 1 when left or right pushes past the grid edge. It
                    // switches to the other build category instead of moving the cursor.
                    int direction = 0;
                    // 操作
                    if (select_ - 2 >= 0 && canvas_.CheckKeyRepeat(Canvas.KEY_UP)) { select_ -= 2; }
                    // Up and down move by 2, one row of the grid, and stay within 0..end.
                    if (select_ + 2 <= end && canvas_.CheckKeyRepeat(Canvas.KEY_DOWN)) { select_ += 2; }
                    // Left from a right-column cell (odd index) moves to the left column; left
                    // from the left column switches category.
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                    {
                        if (select_ % 2 == 1) { select_ -= 1; }
                        else { direction = -1; }
                    }
                    // Right from a left-column cell (even index) moves to the right column; right
                    // from the right column switches category.
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                    {
                        if (select_ % 2 == 0) { select_ += 1; }
                        else { direction = 1; }
                    }
                    if (direction != 0)
                    {
                        // There are two categories. Adding 2 before the modulo keeps the result 0
                        // or 1 even when direction is -1.
                        buildCategory_ = (buildCategory_ + 2 + direction) % 2;
                        // scrollMaximum_ is the last row index of the new category: 11 entries
                        // give (11+1)/2-1 = 5.
                        scrollMaximum_ = (buildList_[buildCategory_].Length + 1) / 2 - 1;
                        scrollValue_ = 0;
                        select_ = 0;
                        // After a switch to the left, the cursor lands on cell 1, the right column
                        // of the first row, next to the edge it came from; after a switch to the
                        // right it lands on cell 0.
                        if (direction == -1)
                        {
                            select_++;
                        }
                    }

                    // スクロールアジャスト
                    int showMax = showNum_;
                    // The cursor's row is select_/2. scrollValue_ is moved just enough to keep
                    // that row among the showNum_ visible rows. With showMax 4 and scrollValue_ 0,
                    // select_ 9 is row 4, and 4 >= 0+4 sets scrollValue_ to 1.
                    int currentLine = select_ / 2;
                    if (currentLine >= scrollValue_ + showMax)
                    {
                        scrollValue_ = currentLine - (showMax - 1);
                    }
                    if (currentLine < scrollValue_)
                    {
                        scrollValue_ = currentLine;
                    }

                    // B決定
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B) && select_ < buildList_[buildCategory_].Length)
                    {
                        // The select_ bound is checked first because end can point at a padding
                        // cell past the last entry. data[0] chooses the action: -1 is demolition,
                        // 0 a chip model and 1 a terminal; data[1] is the id inside that table.
                        int[] data = buildList_[buildCategory_][select_];
                        // Demolition returns to the game form only when DestructMode returns true;
                        // otherwise the menu stays open.
                        if (data[0] == -1)
                        {
                            // 解体モード
                            if (apdat_.frmGame_.DestructMode())
                            {
                                // ゲーム画面に戻る
                                return formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
                            }
                        }
                        else
                        {
                            int price;
                            // The price comes from chipModels_ or terminals_, depending on
                            // data[0], and is compared with save_.lngs[0], the money field that
                            // every purchase in this method checks.
                            if (data[0] == 0) { price = apdat_.chipModels_[data[1]].price_; }
                            else { price = apdat_.terminals_[data[1]].price_; }
                            if (price > apdat_.save_.lngs[0])
                            {
                                // 所持金足りない
                                return formMan_.Push(MakeDialog(LT("资金不够")));
                            }
                            else
                            {
                                // 建設モード
                                if (apdat_.frmGame_.BuildMode(data[1], data[0] == 1))
                                {
                                    // buildEffectWait_ is reset before going back to the game
                                    // form. That happens only after BuildMode has accepted the id
                                    // and terminal flag.
                                    apdat_.frmGame_.buildEffectWait_ = 0;
                                    // ゲーム画面に戻る
                                    return formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
                                }
                            }
                        }
                    }
                }

                // B戻る
                if (apdat_.IsPushSoftLabel(3))
                {
                    // When GamePad mode_ is not 0, soft label 3 first removes all menu forms, then
                    // pops this one.
                    if (GamePad.GetInstance().mode_ != 0)
                    {
                        RemoveAllMenuForms();
                    }
                    return formMan_.Pop();
                }
                // 戻る
                if (canvas_.CheckKeyPulse(Canvas.KEY_BACK)) { return base.Pop(); }
                // -------------
            }
            else if (type_ == TYPE_TALK)
            {
                // 様々な説明画面
                // ------------------
                textLay_.Frame();
                // The text layout and resource element 8 are framed every frame. Element 6 is
                // framed only when humanResId_ is -1.
                apdat_.resCom_.seb[8].Frame();
                if (humanResId_ == -1)
                {
                    apdat_.resCom_.seb[6].Frame();
                }
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // B advances only once IsEnd reports the current text as done; earlier, B
                    // calls Flush on the current text instead. After the last entry of textAry_, B
                    // closes the form.
                    if (textLay_.IsEnd())
                    {
                        textIdx_++;
                        if (textIdx_ < textAry_.Length)
                        {
                            textLay_.SetText(textAry_[textIdx_]);
                        }
                        else
                        {
                            formMan_.Pop();
                        }
                    }
                    else
                    {
                        textLay_.Flush();
                    }
                }
                // ------------------
            }
            else if (type_ == TYPE_BUY_SHIP)
            {
                // 船を買う画面
                // ---------------
                frame_ = (frame_ + 1) % 20;
                // frame_ counts 0..19 and then wraps. The branches that share this counter use it
                // as a short repeating cycle.
                main.AppData.ERR_FORM_LINE = 14;
                // The page before input is remembered, so the explanation text is rebuilt only on
                // frames where the page changed.
                int nowPage = page_;
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    // pagesNum_ is added before subtracting so the result stays non-negative:
                    // page_ 0 of 3 becomes 2.
                    page_ = (page_ + pagesNum_ - 1) % pagesNum_;
                }
                else if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    page_ = (page_ + 1) % pagesNum_;
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 購入
                    int shipId = sellShips_[page_];
                    // sellShips_ maps the page to a ship model id. The model's price is checked
                    // against money before the naming panel opens.
                    if (apdat_.shipModels_[shipId].price_ > apdat_.save_.lngs[0])
                    {
                        // 所持金足りない
                        return formMan_.Push(MakeDialog(LT("资金不够")));
                    }
                    else
                    {
                        // The default name is the model name plus the number of that model bought
                        // so far plus 1. After two purchases, the suggested name ends in 3.
                        string nextName = apdat_.shipModels_[shipId].name_ + (apdat_.buyShipCount_[shipId] + 1);
                        // The naming panel runs its callback later, and this frame returns true
                        // right away. So the purchase, the charge and the pop all happen inside
                        // the callback, not in this Update.
                        new panel.MainPanel(LT("船的名字"), nextName).Show(canvas_, (name) =>
                        {
                            // A null name means the panel was dismissed, and nothing is bought.
                            if (name == null)
                            {
                                return;
                            }
                            // 船を購買する
                            ship_ = apdat_.shipModels_[shipId].Clone();
                            // ship_ holds the new clone. The ship slot screen, which kept this
                            // form in its dialog_, reads ship_ and places the ship in a slot.
                            ship_.name_ = name; // 名前付き
                            dialog_ = null;
                            // The per-model count goes up, so the next default name uses the next
                            // number.
                            apdat_.buyShipCount_[shipId]++;
                            // お金を引く
                            apdat_.save_.lngs[0] -= apdat_.shipModels_[shipId].price_;
                            formMan_.Pop();
                            formMan_.Push(MakeDialog(LT("购买了\n<0>。", ship_.name_)));
                        });
                        return true;
                    }
                }
                if (nowPage != page_)
                {
                    // A page change replaces the explanation with the newly shown model's text.
                    textLay_.SetText(apdat_.shipModels_[sellShips_[page_]].explain_);
                    textLay_.Flush();
                }
                // ---------------
            }
            else if (type_ == TYPE_BUY_MATERIAL)
            {
                // 輸入実行画面
                // ---------------
                frame_ = (frame_ + 1) % 20;
                main.AppData.ERR_FORM_LINE = 15;
                // The screen has two rows. Row 0 (selectFig) is the quantity, and only on that row
                // do left and right change value1_.
                int direction = 0; int selectFig = 0; int selectMax = 2;
                // 選択
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                { select_ = (select_ - 1 + selectMax) % selectMax; }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                { select_ = (select_ + 1) % selectMax; }
                if (select_ == selectFig)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT)) { direction = 1; }
                    else if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT)) { direction = -1; }
                }
                // 値を増減する
                if (direction != 0)
                {
                    // The import quantity stays between 1 and importMaterialMax_ for this item. At
                    // the limit, further presses leave it unchanged.
                    value1_ = main.AppData.Clamp(value1_ + direction, 1, importMaterialMax_[item_.id_]);
                }
                main.AppData.ERR_FORM_LINE = 16;
                // B注文
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // The whole order, unit buy price times value1_, must fit within current
                    // money. If it does not, this form closes and the funds dialog takes its
                    // place.
                    if (country_.GetBuyPrice(item_.id_) * value1_ > apdat_.save_.lngs[0])
                    {
                        // 所持金足りない
                        formMan_.Pop();
                        return formMan_.Push(MakeDialog(LT("资金不够")));
                    }
                    else
                    {
                        // 輸入する
                        apdat_.save_.ints[15 + item_.id_] = value1_;
                        BuyItem(country_, item_.id_, value1_);
                        formMan_.Pop();
                        return formMan_.Push(MakeDialog(LT("下单订了<0>。\n需要一段时间才会到港。", item_.name_)));
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                main.AppData.ERR_FORM_LINE = 17;
                // ---------------
            }
            else if (type_ == TYPE_SALE_MATERIAL)
            {
                // 売却実行画面
                // ---------------
                frame_ = (frame_ + 1) % 20;
                main.AppData.ERR_FORM_LINE = 18;
                int direction = 0; int selectFig = 0; int selectMax = 2;
                // 選択
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    select_ = (select_ - 1 + selectMax) % selectMax;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    select_ = (select_ + 1) % selectMax;
                }
                if (select_ == selectFig)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT)) { direction = 1; }
                    else if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT)) { direction = -1; }
                }
                // 値を増減する
                main.AppData.ERR_FORM_LINE = 19;
                if (direction != 0)
                {
                    // The sale quantity stays between 1 and the current stock from GetStock.
                    value1_ = main.AppData.Clamp(value1_ + direction, 1, apdat_.GetStock(item_.id_));
                }
                // B決定
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 売却数を記録する
                    apdat_.save_.ints[20 + item_.id_] = value1_;
                    // 減らす
                    apdat_.materialStocks_[item_.id_] = main.AppData.ClampMin(apdat_.materialStocks_[item_.id_] - value1_, 0);
                    // お金を増やす
                    apdat_.save_.lngs[0] = main.AppData.Clamp(apdat_.save_.lngs[0] + item_.GetSalePrice() * value1_, long.MinValue, long.MaxValue);
                    formMan_.Pop();
                    // Name, quantity and comma-formatted total are joined with tabs into one
                    // argument, matching the <0>, <1> and <2> placeholders of the message.
                    return formMan_.Push(MakeDialog(LT("<0>出售了<1>个，\n得到了<2>Ｇ。", item_.name_ + "\t" + value1_ + "\t" + main.AppData.CommaSeparate(item_.GetSalePrice() * value1_))));
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                main.AppData.ERR_FORM_LINE = 20;
                // ---------------
            }
            else if (type_ == TYPE_EVENT)
            {
                // イベント閲覧
                // ---------------
                apdat_.resCom_.seb[8].Frame();
                main.AppData.ERR_FORM_LINE = 21;
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // B moves to the next event page; passing the last entry of eventIds_ closes
                    // the form.
                    page_++;
                    if (page_ >= eventIds_.Length)
                    {
                        return formMan_.Pop();
                    }
                    // If SetEvent throws for a page, the exception is logged when Config.PRINT is
                    // set and the form closes rather than stopping the frame.
                    try
                    {
                        SetEvent(page_);
                    }
                    catch (Exception e)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info(e);
                        }
                        return formMan_.Pop();
                    }
                }
                main.AppData.ERR_FORM_LINE = 22;
                // ---------------
            }
            else if (type_ == TYPE_SHIP_SELECT)
            {
                // 持ってる船リスト
                // ---------------
                apdat_.resCom_.seb[1].Frame();
                main.AppData.ERR_FORM_LINE = 23;
                // With an empty list, movement and confirm are skipped and only cancel works.
                if (shipList_.Length != 0)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                    {
                        select_ = (select_ + 1) % shipList_.Length;
                    }
                    // 上
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                    {
                        select_ = (select_ - 1 + shipList_.Length) % shipList_.Length;
                    }

                    // スクロールアジャスト
                    if (select_ >= scrollValue_ + SHOW_SHIP_H)
                    {
                        // scrollValue_ is kept so that the selected row is among the SHOW_SHIP_H
                        // visible rows.
                        scrollValue_ = select_ - (SHOW_SHIP_H - 1);
                    }
                    if (select_ < scrollValue_)
                    {
                        scrollValue_ = select_;
                    }
                    // 決定
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // The list holds slot indices of countries_[0]. The picked ship is left in
                        // ship_ for the parent that kept this form in dialog_.
                        ship_ = apdat_.countries_[0].shipSlot_[shipList_[select_]];
                        return formMan_.Pop();
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    // A cancel leaves ship_ null, which the map menu reads as a cancelled
                    // departure.
                    ship_ = null;
                    return formMan_.Pop();
                }
                main.AppData.ERR_FORM_LINE = 24;
                // ---------------
            }
            else if (type_ == TYPE_STOCK_LIST)
            {
                // 在庫リスト
                // ---------------
                apdat_.resCom_.seb[1].Frame();
                // Each row of the stock list is one entry of stockList_, with three rows visible
                // at once.
                int[] stocks = stockList_;
                if (stocks.Length != 0)
                {
                    // 下
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                    {
                        select_ = (select_ + 1) % stocks.Length;
                    }
                    // 上
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                    {
                        select_ = (select_ - 1 + stocks.Length) % stocks.Length;
                    }
                    int SHOW_BLOCK_LINE = 3;
                    // スクロールアジャスト
                    if (select_ >= scrollValue_ + SHOW_BLOCK_LINE)
                    {
                        // With three visible rows, select_ 5 and scrollValue_ 2 give 5 >= 2+3, so
                        // scrollValue_ becomes 3.
                        scrollValue_ = select_ - (SHOW_BLOCK_LINE - 1);
                    }
                    if (select_ < scrollValue_)
                    {
                        scrollValue_ = select_;
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_UPKEEP_LIST)
            {
                // 維持費リスト
                // ---------------
                apdat_.resCom_.seb[1].Frame();
                // The upkeep list shows one of two categories, picked by upkeepCategory_. Up and
                // down scroll the list directly instead of moving a cursor.
                int[] upkeeps = upkeepList_[upkeepCategory_];
                if (upkeeps.Length != 0)
                {
                    int SHOW_BLOCK_LINE = 6;
                    // スクロールアジャスト
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                    {
                        // The scroll offset stays between 0 and the count minus the six visible
                        // rows. Ten entries allow offsets 0..4.
                        scrollValue_ = main.AppData.Clamp(scrollValue_ - 1, 0, upkeeps.Length - SHOW_BLOCK_LINE);
                    }
                    else if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                    {
                        scrollValue_ = main.AppData.Clamp(scrollValue_ + 1, 0, upkeeps.Length - SHOW_BLOCK_LINE);
                    }
                }
                int category = upkeepCategory_;
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    // Left and right switch between the two categories and wrap at both ends.
                    upkeepCategory_ = (upkeepCategory_ + 1) % 2;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    upkeepCategory_ = (upkeepCategory_ - 1 + 2) % 2;
                }
                // A category change resets the scroll offset and the selection.
                if (upkeepCategory_ != category)
                {
                    scrollValue_ = 0;
                    select_ = 0;
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_CONFIG)
            {
                // システム設定画面
                // ---------------
                frame_ = (frame_ + 1) % 20;

                // 選択肢の数だけ繰り返す
                int SELECT_MAX = 4;

                // 選択
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                    select_ = (select_ - 1 + SELECT_MAX) % SELECT_MAX;
                // Four rows, wrapping at both ends.
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                    select_ = (select_ + 1) % SELECT_MAX;

                // selects starts as a copy of the four stored settings, in row order. It must stay
                // in step with SELECTS below, which gives the number of values each row allows.
                int[] selects = {
                        apdat_.sysSave_.ints[15], // テンキー形式
                        apdat_.sysSave_.ints[3], // BGMモード
                        apdat_.sysSave_.ints[4], // BGM音量
                        apdat_.sysSave_.ints[5], // SE音量
                };

                // 選択肢の数 : 注意！selectsとセットで変更する（ここから
                int[] SELECTS = {
                        2, // テンキー形式
                        2, // BGM再生モード
                        6, // BGM音量
                        6, // SE音量
                };

                // 設定項目に応じて、初期値からスタートする
                int original = selects[select_];
                // Left and right cycle the current row's value within 0..SELECTS[select_]-1. A
                // volume at 0 goes to 5, and 5 goes to 0.
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                    selects[select_] = (selects[select_] - 1 + SELECTS[select_]) % SELECTS[select_];
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                    selects[select_] = (selects[select_] + 1) % SELECTS[select_];
                // 注意：ここまでselectsとSELECTSで整合していることを確認せよ

                // 演奏
                if (original != selects[select_])
                {
                    // Only the changed row is written back to sysSave_ and applied. Nothing is
                    // saved to storage until the screen closes.
                    SoundPlayer player = SoundPlayer.GetInstance();
                    if (select_ == 0)
                    {
                        apdat_.sysSave_.ints[15] = selects[select_];
                        // Row 0 also sets GamePad mode_. Several menu branches check that value to
                        // decide how back input behaves.
                        GamePad.GetInstance().mode_ = selects[select_];
                    }
                    else if (select_ == 1)
                    {
                        apdat_.sysSave_.ints[3] = selects[select_];
                        // A change of BGM mode stops all sound and starts the game BGM again under
                        // the new setting.
                        SoundPlayer.GetInstance().StopAll();
                        apdat_.PlayBgm(apdat_.GetGameBGM());
                    }
                    else if (select_ == 2)
                    {
                        apdat_.sysSave_.ints[4] = selects[select_];
                        // Volume levels 0..5 become 0..255 by multiplying by 51, so level 3 gives
                        // 153. Level 0 also mutes the channel. Channel 0 is BGM, channel 1 is
                        // sound effects.
                        player.SetVolume(0, apdat_.sysSave_.ints[4] * 51);
                        player.SetMute(0, apdat_.sysSave_.ints[4] == 0);
                    }
                    else if (select_ == 3)
                    {
                        apdat_.sysSave_.ints[5] = selects[select_];
                        player.SetVolume(1, apdat_.sysSave_.ints[5] * 51);
                        player.SetMute(1, apdat_.sysSave_.ints[5] == 0);
                        // After a sound-effect volume change, sound 9 plays at the new level.
                        player.Play(apdat_.resSound_.sound[9]);
                    }
                }
                if (apdat_.IsPushSoftLabel(3, Canvas.KEY_B))
                {
                    try
                    {
                        // offscreenCamX_ is set to int.MaxValue just before SaveSystem.
                        apdat_.offscreenCamX_ = int.MaxValue;
                        // A failed system save is logged when Config.PRINT is set and otherwise
                        // ignored. The map chip info is still updated and the screen still closes.
                        apdat_.SaveSystem();
                    }
                    catch (Exception e)
                    {
                        if (Config.PRINT)
                        {
                            Log.Info(e);
                        }
                    }
                    apdat_.frmGame_.UpdateMapChipInfo();
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_MANUAL)
            {
                // マニュアル
                // ---------------
                frame_ = (frame_ + 1) % 20;
                // Counts up and wraps to 0 when it reaches int.MaxValue, so it cannot overflow:
                // int.MaxValue-1 plus 1 gives int.MaxValue, which % int.MaxValue turns into 0.
                frame2_ = (frame2_ + 1) % int.MaxValue;
                int prePage = page_;
                // B and right both move forward one page, wrapping from the last manual page back
                // to the first; left moves back the same way.
                if (canvas_.CheckKeyPulse(Canvas.KEY_B) || canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    page_ = (page_ + 1) % apdat_.manualTexts_.Length;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    page_ = (page_ - 1 + apdat_.manualTexts_.Length) % apdat_.manualTexts_.Length;
                }
                // ページが切り替わったとき
                if (prePage != page_)
                {
                    // A page change loads that page's text into the layout and calls Flush.
                    textLay_.SetText(apdat_.manualTexts_[page_]);
                    textLay_.Flush();
                }
                if (apdat_.IsPushSoftLabel(3, Canvas.KEY_B))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_BUILD_INFO)
            {
                // 施設メニュー
                // ---------------
                frame_ = (frame_ + 1) % 20;
                ChipModel model = build_.GetModel();
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // Commodity stores and garbage boxes show the building's own stock. A material
                    // store instead shows a copy of the global stock for material ids 0..4.
                    if (model.IsCommodityStore() || model.IsGarbageBox())
                    {
                        SubForm form = new SubForm(TYPE_STOCK_LIST); // 在庫リスト
                        form.stocks_ = build_.GetStocks();
                        return formMan_.Push(form);
                    }
                    else if (model.IsMaterialStore())
                    {
                        SubForm form = new SubForm(TYPE_STOCK_LIST); // 在庫リスト
                        // The new array gets the stock values, not a reference to materialStocks_.
                        form.stocks_ = new int[5];
                        for (int i = 0; i < 5; i++)
                        {
                            form.stocks_[i] = apdat_.materialStocks_[i];
                        }
                        return formMan_.Push(form);
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_SAVE)
            {
                // ゲームセーブ
                // ---------------
                if (saveState_ == 0)
                {
                    // 1フレーム待つ
                    saveState_ = 1;
                }
                else if (saveState_ == 1)
                {
                    // saveState_ goes 0 → 1 → 2 across frames. State 0 only advances, so saving
                    // starts on the second Update and the result text appears from then on.
                    try
                    {
                        // セーブ
                        apdat_.SaveGame();
                        textLay_.SetText(LT("<po=c>游戏保存完毕"));
                        textLay_.Flush();
                    }
                    catch (Exception)
                    {
                        textLay_.SetText(LT("<po=c>保存失败"));
                        textLay_.Flush();
                    }
                    // State 2 stays until the screen is closed, so the save runs only once.
                    saveState_ = 2;
                }
                else if (saveState_ == 2 && apdat_.IsPushSoftLabel(3, Canvas.KEY_B))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_NEWS)
            {
                // ゲームロード
                // ---------------
                frame_ = (frame_ + 1) % 20;
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    page_ = (page_ - 1 + pagesNum_) % pagesNum_;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    page_ = (page_ + 1 + pagesNum_) % pagesNum_;
                }
                // B moves forward a page like right does, but closes the form when it passes the
                // last page instead of wrapping.
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    page_++;
                    if (page_ >= pagesNum_)
                    {
                        return formMan_.Pop();
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_MATERIAL)
            {
                // 材料売買
                // ---------------
                frame_ = (frame_ + 1) % 20;
                main.AppData.ERR_FORM_LINE = 25;
                // The material shown comes from materialList_ at selectMaterial_. Its trading
                // country is looked up through materialCountry_.
                Item item = apdat_.items_[materialList_[selectMaterial_]];
                Country country = apdat_.countries_[apdat_.materialCountry_[item.id_]];
                // materialConfig_ holds three entries per material: auto-import mode, minimum and
                // quantity. For item id 2 they are at indices 6, 7 and 8.
                int config = item.id_ * 3;
                // The rows are auto-import settings (0), import (1) and export (2). Left and right
                // switch between materials instead of rows.
                int selectConfigAuto = 0; int selectImport = 1; int selectExport = 2; int selectMax = 3;
                // 選択
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    select_ = (select_ - 1 + selectMax) % selectMax;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    select_ = (select_ + 1) % selectMax;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    selectMaterial_ = (selectMaterial_ - 1 + materialList_.Length) % materialList_.Length;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    selectMaterial_ = (selectMaterial_ + 1) % materialList_.Length;
                }
                // B決定
                if (select_ == selectImport)
                {
                    // Import checks run in this order: an opened route to the country, then map
                    // chip 6 or 12 (either one is enough), then the price of one unit against
                    // money, then fewer than 9999 units in transport.
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // 航路が開いていない時
                        if (!country.isOpenedRoute_)
                            return formMan_.Push(MakeDialog(LT("和进口国『<0>』之间\n还没有展开贸易。", country.name_)));
                        if (!apdat_.port_.IsExistChip(6) && !apdat_.port_.IsExistChip(12))
                        {
                            // The missing-facility message names two facilities once
                            // findTerminals_[2] is set, and only one otherwise.
                            if (apdat_.findTerminals_[2])
                            {
                                return formMan_.Push(MakeDialog(LT("要收取进口的材料\n需要货物和集装箱中心。")));
                            }
                            else
                            {
                                return formMan_.Push(MakeDialog(LT("要收取进口的材料\n需要货物中心。")));
                            }
                        }
                        if (country.GetBuyPrice(item.id_) > apdat_.save_.lngs[0])
                        {
                            // 所持金足りない
                            return formMan_.Push(MakeDialog(LT("资金不够")));
                        }
                        if (GetTransportMaterialNum(item.id_) >= 9999)
                        {
                            // 上限
                            return formMan_.Push(MakeDialog(LT("只能进口9999个")));
                        }
                        // フォームを出す
                        SubForm form = new SubForm(TYPE_BUY_MATERIAL, 0, 54);
                        form.item_ = item;
                        form.country_ = country;
                        return formMan_.Push(form);
                    }
                }
                else if (select_ == selectExport)
                {
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // Export is refused when the current stock of the material is 0 or less.
                        if (apdat_.GetStock(materialList_[selectMaterial_]) <= 0)
                        {
                            // 在庫なし
                            return formMan_.Push(MakeDialog(LT("没有可出售的库存")));
                        }

                        // フォームを出す
                        SubForm form = new SubForm(TYPE_SALE_MATERIAL, 0, 54);
                        // The sale form gets the item and its trading country again from
                        // materialList_, the same as the local values above.
                        form.item_ = apdat_.items_[materialList_[selectMaterial_]];
                        form.country_ = apdat_.countries_[apdat_.materialCountry_[form.item_.id_]];
                        return formMan_.Push(form);
                    }
                }
                else if (select_ == selectConfigAuto)
                {
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // 要件を満たしていない時
                        if (!apdat_.port_.IsExistChip(6) && !apdat_.port_.IsExistChip(12))
                        {
                            if (!country.isOpenedRoute_)
                                return formMan_.Push(MakeDialog(LT("和进口国『<0>』之间\n还没有展开贸易。", country.name_)));

                            if (apdat_.findTerminals_[2])
                            {
                                return formMan_.Push(MakeDialog(LT("要收取进口的材料\n需要货物和集装箱中心。")));
                            }
                            return formMan_.Push(MakeDialog(LT("要收取进口的材料\n需要货物中心。")));
                        }
                        // フォームを出す
                        SubForm form = new SubForm(TYPE_AUTO_IMPORT, 0, 46);
                        form.item_ = item;
                        form.country_ = country;
                        // The form starts from the material's current three settings. It writes
                        // them back to the same three entries when confirmed.
                        form.autoImport_ = apdat_.materialConfig_[config];
                        form.autoImportMin_ = apdat_.materialConfig_[config + 1];
                        form.autoImportNum_ = apdat_.materialConfig_[config + 2];
                        return formMan_.Push(form);
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                main.AppData.ERR_FORM_LINE = 26;
                // ---------------

            }
            else if (type_ == TYPE_WAIT)
            {
                // 一定時間で閉じる画面
                // ---------------
                --value1_;
                // value1_ counts frames. Starting at 30, the form closes on the 30th Update.
                if (value1_ <= 0)
                {
                    return formMan_.Pop();
                }
                // ---------------

            }
            else if (type_ == TYPE_CLEARPOINT)
            {
                // エンディング準備画面
                // ---------------
                // ポイントを足す
                if (select_ < POINT_PAGE[page_])
                {
                    // Each point row counts up by POINT_ADD for that row per frame and stops at
                    // its target in edPoints_. POINT_PAGE[page_] is the number of rows that must
                    // finish before the page is done.
                    edEffectPoints_[select_] = main.AppData.ClampMax(edEffectPoints_[select_] + POINT_ADD[select_], edPoints_[select_]);
                    // When a row reaches its target, or B is pressed to skip, the row is set to
                    // its final value and the next row starts. A target of 250 with a step of 100
                    // shows 100, 200, 250.
                    if (edEffectPoints_[select_] >= edPoints_[select_] || canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        edEffectPoints_[select_] = edPoints_[select_];
                        select_++;
                    }
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // B on a page where every row is finished moves to the next page. After the
                    // second page the results are saved and the ending event starts.
                    page_++;
                    if (page_ >= 2)
                    {
                        int eventTargetId = 2;
                        // A total above the stored high score replaces it, copies the save's name
                        // string into the system save and picks event 1 instead of event 2.
                        if (apdat_.GetHighScore() < edPoints_[POINT_TOTAL2])
                        {
                            apdat_.SetHighScore(edPoints_[POINT_TOTAL2]);
                            apdat_.sysSave_.strs[0] = apdat_.save_.strs[0];
                            eventTargetId = 1;
                        }
                        // コンプリートリストの更新
                        if (apdat_.sysSave_.pros[0].ints == null || apdat_.sysSave_.pros[0].ints.Length == 0)
                        {
                            apdat_.sysSave_.pros[0].ints = new int[apdat_.findItems_.Length];
                        }
                        for (int i = 0; i < apdat_.findItems_.Length; i++)
                        {
                            if (apdat_.findItems_[i])
                            {
                                // Only found items whose type_ is 0 or 2 are marked complete.
                                // Marks from earlier play are kept, never cleared.
                                if (apdat_.items_[i].type_ == 2 ||
                                    apdat_.items_[i].type_ == 0)
                                {
                                    apdat_.sysSave_.pros[0].ints[i] = 1;
                                }
                            }
                        }
                        apdat_.SaveSystem();
                        formMan_.Pop();
                        // The ending event gets the name and the comma-formatted total as one
                        // tab-separated argument.
                        apdat_.ExecEvent(eventTargetId, apdat_.save_.strs[0] + "\t" + main.AppData.CommaSeparate(edPoints_[POINT_TOTAL2]));
                    }
                }
                // ---------------
            }
            else if (type_ == TYPE_COMMODITY_SELECT)
            {
                // 商品選択画面
                // ---------------
                main.AppData.ERR_FORM_LINE = 27;
                // 選択していた場合は主画面に戻る
                if (dialog_ != null)
                {
                    // dialog_ is the discard confirmation from below. If result_ is 0, the slot
                    // change goes ahead and this form closes.
                    if (dialog_.result_ == 0)
                    {
                        ChangeCommoditySlot(commoditySlot_, commodityList_[select_]);
                        return formMan_.Pop();
                    }
                    dialog_ = null;
                }
                main.AppData.ERR_FORM_LINE = 28;

                apdat_.resCom_.seb[1].Frame();
                // Up and down wrap by one entry. Left and right jump five entries at once and stop
                // at the first or last entry instead of wrapping.
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    // 上
                    select_ = (select_ - 1 + commodityList_.Length) % commodityList_.Length;
                }
                else if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    // 下
                    select_ = (select_ + 1) % commodityList_.Length;
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_LEFT))
                {
                    // 左
                    select_ = main.AppData.ClampMin(select_ - 5, 0);
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_RIGHT))
                {
                    // 右
                    select_ = main.AppData.ClampMax(select_ + 5, commodityList_.Length - 1);
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 決定
                    int commodityBef = apdat_.commoditySlot_[commoditySlot_][0];
                    if (commodityBef == commodityList_[select_])
                    {
                        // 選択が同じ
                        return formMan_.Pop();
                    }
                    if (commodityBef != -1)
                    {
                        // A stocked commodity that is being replaced asks for confirmation first,
                        // because its stock would be discarded. With no stock, or an empty slot,
                        // the change happens at once.
                        int stock = apdat_.GetStock(commodityBef);
                        if (stock > 0)
                        {
                            dialog_ = MakeDialog(LT("<0>废弃<1>个，\n更换商品。", apdat_.items_[commodityBef].name_ + "\t" + stock), LT("执行\t返回"), 0);
                            return formMan_.Push(dialog_);
                        }
                    }
                    // 選択を変更する
                    ChangeCommoditySlot(commoditySlot_, commodityList_[select_]);
                    return formMan_.Pop();
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    // キャンセル
                    return formMan_.Pop();
                }

                // ソート方法を変更
                else if (canvas_.CheckKeyPulse(Canvas.KEY_SOFT1))
                {
                    // The sort cycles through three modes, and the list is rebuilt. The left soft
                    // label then shows the mode the next press will choose: going from 2 to 0, the
                    // label comes from CSORTSOFT[1].
                    commoditySort_ = (commoditySort_ + 1) % 3;
                    UpdateCommodityList();
                    int[] soft = softLabels_[type_];
                    SetSoftLabel(main.AppData.softLabels_[CSORTSOFT[(commoditySort_ + 1) % 3]], main.AppData.softLabels_[soft[1]], null, null);
                }

                main.AppData.ERR_FORM_LINE = 29;

                // スクロールアジャスト
                if (select_ >= scrollValue_ + 5) // 5行表示
                {
                    // Five rows are visible: select_ 7 with scrollValue_ 2 gives 7 >= 7, so
                    // scrollValue_ becomes 3.
                    scrollValue_ = select_ - 4;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                // ---------------
            }
            else if (type_ == TYPE_TOUR_SELECT)
            {
                // 観光先選択画面
                // ---------------
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    // 上
                    select_ = (select_ - 1 + tourList_.Length) % tourList_.Length;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    // 下
                    select_ = (select_ + 1) % tourList_.Length;
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    // Cancel leaves result_ at -1, which the ship and auto-tour screens read as no
                    // destination.
                    result_ = -1;
                    return formMan_.Pop();
                }
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 決定
                    result_ = tourList_[select_];
                    // With ship_ set by the ship menu, confirming starts the tour here. Without
                    // it, the form just closes and the parent reads result_.
                    if (ship_ != null) { return StartTour(); } // given a ship by the ship menu
                    return formMan_.Pop();
                }

                main.AppData.ERR_FORM_LINE = 30;
                // ---------------
            }
            else if (type_ == TYPE_RESEARCH_SELECT)
            {
                // 研究選択画面
                // ---------------
                main.AppData.ERR_FORM_LINE = 31;
                if (dialog_ != null)
                {
                    // After the player confirms research of the selected item, the research choice
                    // is recorded in save_.ints[5] with ints[6] set to 0, and every laboratory
                    // chip gets its speech bubble and work time reset. The form then pops, event
                    // 14 runs on first use, the research funds are subtracted and the new-item
                    // icon is hidden.
                    if (dialog_.result_ == 0)
                    {
                        int itemId = researchList_[select_];
                        // 研究実行
                        Item item = apdat_.items_[itemId];
                        java.util.Vector laboratories = apdat_.port_.GetLaboratories();
                        // save_.ints[5] is the item under research. The port menu treats any value
                        // other than -1 there as research in progress.
                        apdat_.save_.ints[5] = itemId;
                        apdat_.save_.ints[6] = 0;
                        for (int i = 0; i < laboratories.Size(); i++)
                        {
                            MapChip chip = (MapChip)laboratories.ElementAt(i);
                            chip.fukidashiNo_ = 0; // 吹き出し更新
                            chip.fukidashiTime_ = 20;
                            chip.SetWorkTime(0);
                        }
                        // 初回行動
                        formMan_.Pop();
                        if (!apdat_.CheckAlreadyEvent(14))
                        {
                            apdat_.ExecEvent(14, null);
                        }
                        // お金を引く
                        apdat_.save_.lngs[0] -= item.researchFunds_;

                        // Newアイコンを消去する
                        HideNewIcon(type_);

                        // 戻る
                        return true;
                    }
                    else
                    {
                        dialog_ = null;
                    }
                }
                apdat_.resCom_.seb[1].Frame();
                // The selection before input is remembered, so the explanation text is rebuilt
                // only when it changes.
                int stPosSelect = select_;
                // 上下
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    select_ = (select_ - 1 + researchList_.Length) % researchList_.Length;
                }
                else if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    select_ = (select_ + 1) % researchList_.Length;
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_LEFT))
                {
                    // Left and right jump four entries, the number of visible rows, and stop at
                    // the ends of the list.
                    select_ = main.AppData.ClampMin(select_ - 4, 0); // 4行表示
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_RIGHT))
                {
                    select_ = main.AppData.ClampMax(select_ + 4, researchList_.Length - 1);
                }
                else if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 決定
                    int itemId = researchList_[select_];
                    Item item = apdat_.items_[itemId];
                    // 資金が足りない
                    if (item.researchFunds_ > 0 && item.researchFunds_ > apdat_.save_.lngs[0])
                    {
                        return formMan_.Push(MakeDialog(LT("资金不够")));
                    }
                    // 研究しますか？
                    dialog_ = MakeDialog(LT("<0>以\n<1>Ｇ的研究费开始研究", item.name_ + "\t" + main.AppData.CommaSeparate(item.researchFunds_)), LT("是\t否"));
                    return formMan_.Push(dialog_);
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    // Newアイコンを消去する
                    HideNewIcon(type_);
                    return formMan_.Pop();
                }
                if (select_ != stPosSelect)
                {
                    // On a selection change the old text layout is disposed and a new one is built
                    // at a fixed size and black colour, holding the new item's explanation.
                    if (textLay_ != null) { textLay_.Dispose(); }
                    textLay_ = new TextLayout();
                    textLay_SetPos(39, 150);
                    textLay_.SetSize(159f, 38f);
                    textLay_.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    textLay_.SetText(apdat_.items_[researchList_[select_]].explain_);
                    textLay_.Flush();
                }
                // スクロールアジャスト
                if (select_ >= scrollValue_ + 4) // 4行表示
                {
                    // Four rows are visible. The offset keeps the cursor within
                    // scrollValue_..scrollValue_+3.
                    scrollValue_ = select_ - 3;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }
                // ---------------
            }
            else if (type_ == TYPE_SHIP_SLOT)
            {
                // 持ってる船画面
                // ---------------
                apdat_.resCom_.seb[1].Frame();
                main.AppData.ERR_FORM_LINE = 32;
                // Every slot of country 0 is a row, empty ones included, so the cursor can reach a
                // free slot and buy a ship there.
                Ship[] shipSlot = apdat_.countries_[0].shipSlot_;

                // 上下
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    select_ = (select_ - 1 + shipSlot.Length) % shipSlot.Length;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    select_ = (select_ + 1) % shipSlot.Length;
                }
                // スクロールアジャスト
                if (select_ >= scrollValue_ + SHOW_SHIP_H)
                {
                    scrollValue_ = select_ - (SHOW_SHIP_H - 1);
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }
                // Newアイコンを消去する
                if (apdat_.IsPushSoftLabel(3))
                {
                    HideNewIcon(type_);
                    return formMan_.Pop();
                }
                // 船がある場合
                if (shipSlot[select_] != null)
                {
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // 船画面に飛ばす
                        SubForm form = new SubForm(TYPE_SHIP);
                        form.ship_ = shipSlot[select_];
                        return formMan_.Push(form);
                    }
                }
                // 船がない場合
                else
                {
                    if (dialog_ != null)
                    {
                        // dialog_ is the purchase form. Its ship_ is set only when the naming
                        // callback completed, and then the new ship goes into the selected empty
                        // slot, country 0 becomes its home and it is added to apdat_.ships_.
                        if (dialog_.ship_ != null)
                        {
                            Ship ship = dialog_.ship_;
                            shipSlot[select_] = ship;
                            ship.homeCountry_ = 0;
                            ship.MoveToTerminal(-1);
                            apdat_.ships_.AddElement(ship);
                        }
                        dialog_ = null;
                    }
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // 購入
                        java.util.Vector sellShips = new java.util.Vector();
                        // The purchase list holds the ids of ship models the player has found that
                        // are passenger ships or warships.
                        for (int i = 0; i < apdat_.shipModels_.Length; i++)
                        {
                            if (apdat_.findShips_[i])
                            {
                                Ship model = apdat_.shipModels_[i];
                                if (model.IsPassengerShip() || model.IsWarShip())
                                {
                                    sellShips.AddElement(new java.lang.JInteger(i));
                                }
                            }
                        }
                        if (sellShips.Size() == 0)
                        {
                            return formMan_.Push(MakeDialog(LT("可购买的旅客船\n还没有战斗舰")));
                        }
                        // The purchase form is kept in dialog_ so the purchased ship can be
                        // collected on a later frame.
                        dialog_ = new SubForm(TYPE_BUY_SHIP);
                        dialog_.sellShips_ = apdat_.IntegerVectorToIntAry(sellShips);
                        return formMan_.Push(dialog_);
                    }
                }
                // ---------------
            }
            else if (type_ == TYPE_PORT_INFO)
            {
                // 港
                // ---------------
                main.AppData.ERR_FORM_LINE = 33;
                // The port info screen has one row, so up and down always leave select_ at 0.
                int selectMax = 1;
                // 上下
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    select_ = (select_ - 1 + selectMax) % selectMax;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    select_ = (select_ + 1) % selectMax;
                }

                // 決定
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    if (select_ == 0)
                    {
                        // 維持費リスト
                        return formMan_.Push(new SubForm(TYPE_UPKEEP_LIST));
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------------
            }
            else if (type_ == TYPE_TRADE)
            {
                // 貿易
                // ---------------
                if (dialog_ != null)
                {
                    // dialog_ is the enterprise form. Any result_ other than -1 is set as the
                    // enterprise for the selected slot, and the explanation text is refreshed.
                    if (dialog_.result_ != -1)
                    {
                        country_.SetEnterpriseShip(select_, dialog_.result_);
                        int enterprise = GetEnterprise(select_);
                        textLay_.SetText(apdat_.enterprise_[enterprise].explain_);
                        textLay_.Flush();
                    }
                    dialog_ = null;
                }
                int stPosSelect = select_;
                // 左右
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    // Left and right move between the country's enterprise slots and wrap at both
                    // ends.
                    select_ = (select_ - 1 + country_.enterpriseLevel_.Length) % country_.enterpriseLevel_.Length;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    select_ = (select_ + 1) % country_.enterpriseLevel_.Length;
                }
                if (stPosSelect != select_)
                {
                    int enterprise = GetEnterprise(select_);
                    textLay_.SetText(apdat_.enterprise_[enterprise].explain_);
                    textLay_.Flush();
                }

                // 決定
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 決定処理
                    int enterprise = GetEnterprise(select_);
                    // An empty ship slot offers enterprises 1 and 4. An occupied one at level 2 or
                    // higher is refused; otherwise only the next enterprise id, current plus one,
                    // is offered.
                    if (country_.shipSlot_[select_] == null)
                    {
                        // 取引なし
                        enterpriseList_ = new int[] { 1, 4 };
                    }
                    else
                    {
                        if (country_.enterpriseLevel_[select_] >= 2)
                        {
                            return formMan_.Push(MakeDialog(LT("等级已经满了")));
                        }
                        int nextFriendshipNeed = apdat_.enterprise_[enterprise + 1].friendship_;
                        enterpriseList_ = new int[] { enterprise + 1 };
                    }
                    // The enterprise form goes 45 units below this form and gets the country and
                    // the option list.
                    dialog_ = new SubForm(TYPE_ENTERPRISE, 0, y_ + 45);
                    dialog_.country_ = country_;
                    dialog_.enterpriseList_ = enterpriseList_;
                    return formMan_.Push(dialog_);
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_ENTERPRISE)
            {
                // 企業
                // ---------------
                int stPosSelect = select_;
                // 左右
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    select_ = (select_ - 1 + enterpriseList_.Length) % enterpriseList_.Length;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    select_ = (select_ + 1) % enterpriseList_.Length;
                }
                if (select_ != stPosSelect)
                {
                    textLay_.SetText(apdat_.enterprise_[enterpriseList_[select_]].explain_);
                    textLay_.Flush();
                }

                // 決定
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 決定処理
                    int enterprise = enterpriseList_[select_];
                    Enterprise data = apdat_.enterprise_[enterprise];
                    // The country's friendship must reach the enterprise's requirement. It is then
                    // reduced by that amount and kept at 0 or more.
                    if (country_.friendship_ < data.friendship_)
                    {
                        // フレンドシップ足りない
                        return formMan_.Push(MakeDialog(LT("友好点数不够")));
                    }
                    country_.friendship_ = main.AppData.ClampMin(country_.friendship_ - data.friendship_, 0);
                    // result_ is set before popping, so the trade screen reads the chosen
                    // enterprise id on its next frame.
                    result_ = enterprise;
                    formMan_.Pop();
                    // A single option means an upgrade, and the message says so. Two options means
                    // a new agreement.
                    if (enterpriseList_.Length == 1)
                    {
                        return formMan_.Push(MakeDialog(LT("升级为了\n<0>", data.name_)));
                    }
                    else
                    {
                        return formMan_.Push(MakeDialog(LT("合作了<0>", data.name_)));
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    result_ = -1;
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_SHIP)
            {
                // 船
                // ---------------
                frame_ = (frame_ + 1) % 20;
                // Rows are auto (0), tour or patrol (1) and discard (2). Row 1 is tour for
                // passenger ships and patrol for other ships; the unused index becomes -1 so it
                // never matches select_.
                int buttonAuto = 0; int buttonTour = 1; int buttonPatrol = 1; int buttonDiscard = 2; int selectMax = 3;
                // The ship shown is picked from country 0's slots through shipList_ at page_.
                Ship ship = apdat_.countries_[0].shipSlot_[shipList_[page_]];
                if (ship.IsPassengerShip())
                {
                    buttonPatrol = -1;
                }
                else
                {
                    buttonTour = -1;
                }
                main.AppData.ERR_FORM_LINE = 34;
                // ダイアログ
                if (dialog_ != null)
                {
                    // The child's fields are copied before dialog_ is cleared, because the
                    // handlers below may set dialog_ to a new form.
                    int type = dialog_.type_;
                    int result = dialog_.result_;
                    int value1 = dialog_.value1_;
                    bool autoTour = dialog_.autoTour_;
                    dialog_ = null;
                    // 放棄ダイアログ
                    if (type == TYPE_DIALOG)
                    {
                        // value1_ tags which dialog closed: 0 is the discard question and 100 the
                        // notice that follows it. If result_ is 0 on the question, the notice is
                        // pushed; when the notice closes, the ship is actually discarded.
                        if (value1 == 0 && result == 0)
                        {
                            dialog_ = MakeDialog(LT("放弃了<0>", ship.name_));
                            dialog_.value1_ = 100;
                            return formMan_.Push(dialog_);
                        }
                        else if (value1 == 100)
                        {
                            if (ship.IsIdle())
                            {
                                // 待機中ならそのまま削除
                                ship.RemoveShip();
                            }
                            else
                            {
                                // 待機中以外ならソフトリスト削除して次に船が作れるようにして消滅を予約する
                                Ship[] slot = apdat_.countries_[ship.homeCountry_].shipSlot_;
                                // The discard works like the one in the ship menu: an idle ship is
                                // removed, and any other ship has its slot cleared, hp brought
                                // down to 1 if positive and its removal reserved.
                                for (int i = 0; i < slot.Length; i++)
                                {
                                    if (slot[i] == ship)
                                    {
                                        slot[i] = null;
                                    }
                                }
                                if (ship.hp_ > 0)
                                {
                                    ship.hp_ = 1;
                                }
                                ship.reservedDestroy_ = true;
                            }
                            // 初期化して前画面に戻る
                            page_ = 0;
                            // shipList_ is rebuilt from the non-empty slots, and page_ is set to
                            // the discarded ship's index if it is still found in a slot. The
                            // screen then closes.
                            java.util.Vector list = new java.util.Vector();
                            for (int i = 0; i < apdat_.countries_[0].shipSlot_.Length; i++)
                            {
                                Ship s = apdat_.countries_[0].shipSlot_[i];
                                if (s != null)
                                {
                                    if (ship == s)
                                    {
                                        page_ = list.Size();
                                    }
                                    list.AddElement(new java.lang.JInteger(i));
                                }
                            }
                            shipList_ = apdat_.IntegerVectorToIntAry(list);
                            return formMan_.Pop();
                        }
                    }
                    else if (type == TYPE_TOUR_SELECT && result != -1)
                    {
                        // 観光先選択
                        if (select_ == buttonTour)
                        {
                            // お客さんを集めさせる
                            ship.moveReadyTerminalType_ = 1;
                            // A confirmed destination puts the passenger ship into tour mode with
                            // that country as its target.
                            ship.tour_ = result;
                            ship.tourMode_ = 1;
                            ship.visitLength_ = 1036800000;
                            return formMan_.Push(MakeDialog(LT("开始\n<0>观光的募集", apdat_.countries_[ship.tour_].name_)));
                        }
                    }
                    else if (type == TYPE_AUTO_TOUR && result != -1)
                    {
                        // 自動観光
                        ship.auto_ = autoTour;
                        // The auto-tour form returns its on/off flag in autoTour_ and the chosen
                        // country in result_.
                        ship.autoCountry_ = result;
                    }
                }
                main.AppData.ERR_FORM_LINE = 35;
                // 選択
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    select_ = (select_ - 1 + selectMax) % selectMax;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    select_ = (select_ + 1) % selectMax;
                }
                // 船の選択
                if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                {
                    // Left and right step through the ships in shipList_ and wrap at both ends.
                    page_ = (page_ - 1 + shipList_.Length) % shipList_.Length;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                {
                    page_ = (page_ + 1) % shipList_.Length;
                }
                // 処分
                if (select_ == buttonDiscard)
                {
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        dialog_ = MakeDialog(LT("放弃<0>", ship.name_), LT("是\t否"));
                        // value1_ 0 marks the discard question, so the dialog handling above can
                        // tell it apart from the notice.
                        dialog_.value1_ = 0;
                        return formMan_.Push(dialog_);
                    }
                }
                // 自動
                if (select_ == buttonAuto)
                {
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // Auto on a passenger ship opens the auto-tour settings with its current
                        // values. On any other ship, B just flips auto_.
                        if (ship.IsPassengerShip())
                        {
                            // 旅客船の自動観光
                            dialog_ = new SubForm(TYPE_AUTO_TOUR, 0, 30);
                            dialog_.autoTour_ = ship.auto_;
                            dialog_.autoCountry_ = ship.autoCountry_;
                            return formMan_.Push(dialog_);
                        }
                        else
                        {
                            // 軍艦の自動巡視
                            ship.auto_ = !ship.auto_;
                        }
                    }
                }
                // 旅行
                if (select_ == buttonTour)
                {
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // 条件チェック
                        if (!apdat_.port_.IsExistChip(26))
                        {
                            return formMan_.Push(MakeDialog(LT("要进行观光旅行\n需要有旅客中心")));
                        }
                        else if (!ship.IsIdle())
                        {
                            return formMan_.Push(MakeDialog(LT("能进行观光旅行的\n只有待机状态的船")));
                        }
                        dialog_ = new SubForm(TYPE_TOUR_SELECT, 0, 20);
                        return formMan_.Push(dialog_);
                    }
                }
                // 巡視
                if (select_ == buttonPatrol)
                {
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // Patrol opens the enemy selection map with the ship attached.
                        dialog_ = new SubForm(TYPE_ENEMY_SELECT);
                        dialog_.ship_ = ship;
                        return formMan_.Push(dialog_);
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_ENEMY_SELECT)
            {
                // 海賊討伐
                // ---------------
                main.AppData.ERR_FORM_LINE = 36;
                // ダイアログ
                if (dialog_ != null)
                {
                    // はい
                    if (dialog_.value1_ == 0 && dialog_.result_ == 0)
                    {
                        // 離港
                        int[] target = apdat_.GetSelectMapObject();
                        ship_.DepartureConquest(apdat_.enemies_[target[1]]); // 海賊退治
                        dialog_ = MakeDialog(LT("<0>\n做好了离港准备", ship_.name_));
                        dialog_.value1_ = 1;
                        return formMan_.Push(dialog_);
                    }
                    else
                    {
                        if (dialog_.value1_ == 1)
                        {
                            // マップ画面に戻る
                            return formMan_.Pop();
                        }
                    }
                    dialog_ = null;
                }
                main.AppData.ERR_FORM_LINE = 37;

                // The map mode is advanced every frame, so the selection can change before B is
                // checked.
                apdat_.FrameMapMode(true, true, false);
                if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                {
                    // 決定
                    int[] target = apdat_.GetSelectMapObject();
                    // Only a map selection whose element 0 is 1 is accepted. Its element 1 indexes
                    // enemies_ for the name and, later, the target.
                    if (target != null && target[0] == 1)
                    {
                        dialog_ = MakeDialog(LT("为消灭<0>\n前往<1>", apdat_.enemies_[target[1]].name_ + "\t" + ship_.name_), LT("是\t否"));
                        dialog_.value1_ = 0;
                        return formMan_.Push(dialog_);
                    }
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    // 戻る
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_PORT_MENU)
            {
                // 港メニュー
                // ---------------
                if (dialog_ != null)
                {
                    // A dialog_ result_ of 0 removes every form. Any other answer clears dialog_.
                    if (dialog_.result_ == 0)
                    {
                        return formMan_.RemoveAllForms();
                    }
                    dialog_ = null;
                }
                int[] menu = FrameMenu();
                if (menu != null)
                {
                    int type = menu[0];
                    if (type == MENU_PORT)
                    {
                        // 港情報
                        RemoveAllMenuForms();
                        return formMan_.Push(new SubForm(TYPE_PORT_INFO));
                    }
                    else if (type == MENU_SHIP)
                    {
                        // 船舶
                        RemoveAllMenuForms();
                        return formMan_.Push(new SubForm(TYPE_SHIP_SLOT, 0, -7));
                    }
                    else if (type == MENU_RESEARCH)
                    {
                        // 研究
                        if (apdat_.save_.ints[5] != -1)
                        {
                            // 研究中なら進捗を表示
                            apdat_.ExecEvent(36, apdat_.items_[apdat_.save_.ints[5]].name_ + "\t" + apdat_.GetResearchRatio());
                        }
                        else
                        {
                            // Starting research needs map chip 29 and at least one item that is
                            // researchable but not found yet.
                            if (!apdat_.port_.IsExistChip(29))
                            {
                                // 研究所がない
                                return formMan_.Push(MakeDialog(LT("要研究的话\n请先建造研究所")));
                            }
                            int researchCount = 0;
                            for (int i = 0; i < apdat_.items_.Length; i++)
                            {
                                // The count covers item ids marked in researchItems_ and not yet
                                // in findItems_.
                                if (!apdat_.findItems_[i] && apdat_.researchItems_[i])
                                {
                                    researchCount++;
                                }
                            }
                            if (researchCount == 0)
                            {
                                // 研究できるものがない
                                return formMan_.Push(MakeDialog(LT("没有可进行的研究")));
                            }
                            RemoveAllMenuForms();
                            return formMan_.Push(new SubForm(TYPE_RESEARCH_SELECT, 0, -7));
                        }
                    }
                }
                // ---------------
            }
            else if (type_ == TYPE_AUTO_IMPORT)
            {
                // 自動輸入設定画面
                // ---------------
                // 各選択肢
                int direction = 0, selectAuto = 0, selectMin = 1, selectNum = 2, selectReturn = 3, selectMax = 4;
                // The rows are mode (0), minimum (1), quantity (2) and confirm (3).
                frame_ = (frame_ + 1) % 20;

                // 選択
                if (autoImport_ == 1)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                    {
                        select_ = (select_ - 1 + selectMax) % selectMax;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                    {
                        select_ = (select_ + 1) % selectMax;
                    }
                }
                else
                {
                    // With autoImport_ not 1, the number rows are skipped. Up clamps select_ into
                    // 0..1 before stepping, and down clamps into 2..3, so the cursor moves between
                    // rows 0 and 3: from 0, up gives 3 and down gives 3; from 3, up gives 0 and
                    // down gives 0.
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                    {
                        select_ = (main.AppData.Clamp(select_, 0, 1) - 1 + selectMax) % selectMax;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                    {
                        select_ = (main.AppData.Clamp(select_, 2, 3) + 1) % selectMax;
                    }
                }
                // inputMode_ is read here before it is set below, so left and right change a
                // number only from the second frame on that row.
                if (inputMode_)
                {
                    // 左右で増減
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT))
                    {
                        direction = 1;
                    }
                    else if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT))
                    {
                        direction = -1;
                    }
                }

                // 値を増減する
                if (direction != 0)
                {
                    if (select_ == selectMin)
                    {
                        // Both numbers stay within 1..999.
                        autoImportMin_ = main.AppData.Clamp(autoImportMin_ + direction, 1, 999);
                    }
                    else if (select_ == selectNum)
                    {
                        autoImportNum_ = main.AppData.Clamp(autoImportNum_ + direction, 1, 999);
                    }
                }
                // Leaving the number rows switches input mode off again.
                if (select_ != selectMin && select_ != selectNum)
                {
                    inputMode_ = false; // つまみを選択してない時はテンキー関係オフにして
                }

                // 値を設定する
                if (select_ == selectAuto)
                {
                    // 方式
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT)) { autoImport_ = 1; }
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT)) { autoImport_ = 0; }
                }
                else if (select_ == selectMin || select_ == selectNum)
                {
                    // つまみ
                    inputMode_ = true;
                    inputFig_ = 1;
                }
                else if (select_ == selectReturn)
                {
                    // B決定
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // Confirm writes the three values back to this material's entries in
                        // materialConfig_, at item id times 3.
                        int config = item_.id_ * 3;
                        apdat_.materialConfig_[config] = autoImport_;
                        apdat_.materialConfig_[config + 1] = autoImportMin_;
                        apdat_.materialConfig_[config + 2] = autoImportNum_;
                        return formMan_.Pop();
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return formMan_.Pop();
                }
                // ---------------
            }
            else if (type_ == TYPE_AUTO_TOUR)
            {
                // 自動観光設定
                // ---------------
                frame_ = (frame_ + 1) % 20;
                // 各選択肢
                int selectConfig = 0, selectCountry = 1, selectYes = 2, selectMax = 3;
                // With auto tour off, the country row goes away: the rows become setting (0) and
                // confirm (1).
                if (!autoTour_)
                {
                    selectCountry = -1;
                    selectYes = 1;
                    selectMax = 2;
                }

                // ダイアログ
                if (dialog_ != null)
                {
                    // dialog_ is the tour selection. A result_ other than -1 becomes the new
                    // destination.
                    int result = dialog_.result_;
                    dialog_ = null;
                    // 観光先選択
                    if (result != -1)
                    {
                        autoCountry_ = result;
                    }
                }

                // 選択
                if (canvas_.CheckKeyRepeat(Canvas.KEY_UP))
                {
                    select_ = (select_ - 1 + selectMax) % selectMax;
                }
                if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN))
                {
                    select_ = (select_ + 1) % selectMax;
                }

                // 値を設定する
                if (select_ == selectConfig)
                {
                    // On the setting row, left turns auto tour on and right turns it off.
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_LEFT)) { autoTour_ = true; }
                    if (canvas_.CheckKeyRepeat(Canvas.KEY_RIGHT)) { autoTour_ = false; }
                }
                else if (select_ == selectCountry)
                {
                    // 観光先選択
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        dialog_ = new SubForm(TYPE_TOUR_SELECT, 0, 20);
                        return formMan_.Push(dialog_);
                    }
                }
                else if (select_ == selectYes)
                {
                    // 決定
                    if (canvas_.CheckKeyPulse(Canvas.KEY_B))
                    {
                        // Confirm returns the destination in result_. The ship screen then reads
                        // autoTour_ and result_ from this form.
                        result_ = autoCountry_;
                        return formMan_.Pop();
                    }
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    // Cancel returns -1, so the ship screen leaves its auto-tour settings
                    // unchanged.
                    result_ = -1;
                    return formMan_.Pop();
                }
                // ---------------
            }
            // Frames that did not return earlier report true.
            return true;
        }
    }
}
