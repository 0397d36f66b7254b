/*
 * Handles animal growth and breeding eggs on the Eden map by reading and writing the user animal
 * and breeding models and asking the view map for the matching map elements. GrowthEffect writes
 * the grown animal's new step and position and removes the material animal, and only then starts
 * the growth effect, whose clip hooks attach three animal LWFs. Breeding records arrive as JSON
 * through UpdateUserModel and UpdateBreedingModel. Rest time, progress and gem cost are all
 * derived by getProgressTime, which takes the ptime string plus the reduction seconds and measures
 * it against the master BreedTime. The icon methods do not touch the effect directly; they
 * register callbacks with the view map under the breeding instance id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static Jalsato.Service.Eden.Main;
using Jalsato.Ville.LitJson;
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// 動物繁殖モジュールクラス
    /// </summary>
    public class AnimalBreedingModule
    {
        /// <summary>
        /// 成長エフェクト再生
        /// </summary>
        public void GrowthEffect(long baseId, long materialId, GridPosition position, Action<System.Object> completed = null)
        {
            // The map is fetched once and used later to find and hide the base animal's map
            // element while the effect plays.
            LwfViewMap lwfMap = ViewEngine.GetInstance().Map;

            // The effect is placed at the animal's current presentation X and Y, but z is fixed at
            // the negated grid Z maximum rather than taken from the animal's own depth.
            PresentationAnimalModel pam  = PresentationAnimalModel.Get(baseId, true);
            float x = pam.PositionX;
            float y = pam.PositionY;
            float z = -GridPosition.MAP_GRID_Z_MAX;

            // Step is read before the model is changed, so the base LWF shows the current look and
            // the next-step LWF shows step + 1; for example step 2 gives "…_2" for the base and
            // "…_3" for the result.
            UserAnimalModel ueam = UserAnimalModel.Get(baseId);

            long instanceId = ueam.Id;
            int step        = ueam.Step;
            int nextStep    = step + 1;
            int baseMasterId= ueam.AnimalMasterId;

            #region LwfAnimal
            // LWF ベース動物
            GameObject goBase = new GameObject("Animal_Base");
            LwfAnimal tAnimalBase = goBase.AddComponent<LwfAnimal>();
            // LWF keys take the form masterId_step, so master 105 at step 2 is initialised as
            // "105_2".
            tAnimalBase.Init( baseMasterId + "_" + step );

            // LWF 進化用素材動物
            UserAnimalModel ueamMaterial = UserAnimalModel.Get(materialId);

            // The material's master id and step must be read here, because the material's model is
            // removed further down before the effect runs.
            int materialStep = ueamMaterial.Step;
            int materialMasterId = ueamMaterial.AnimalMasterId;
            
            GameObject goMaterial = new GameObject("Animal_Material");
            LwfAnimal tAnimalMaterial = goMaterial.AddComponent<LwfAnimal>();
            tAnimalMaterial.Init(materialMasterId + "_" + materialStep);

            // 更新したので保存しておく
            ueam.X = position.x;
            ueam.Y = position.y;
            ueam.Step = nextStep;
            ueam.Save(isNotify: true);  // マップ検出を行う為、NotifyModified を true
            #endregion


            // 一時停止させる
            AnimalEngine.GetInstance().Pause(baseId);

            // The base animal's own map element is hidden for the length of the effect so that
            // only the LWF copies inside the effect are seen; animationCompleted shows it again.
            MapElement mapElemantNextAnimal = lwfMap.GetMapElement(typeof(PresentationAnimalModel), baseId);
            mapElemantNextAnimal.Lwf.gameObject.SetActive(false);

            #region エフェクト生成　単体
            // The material animal's record is removed with notification as soon as the effect is
            // set up; its LWF copy built above lives on inside the effect.
            UserAnimalModel.Get( materialId ).Remove(isNotify: true);  // マップ検出を行う為、NotifyModified を true
            #endregion


            // On completion the hidden map element is shown again first, and then the effect's
            // result object is passed on to the caller's callback, which may be null.
            Action<System.Object> animationCompleted = (obj) =>
            {
                mapElemantNextAnimal.Lwf.gameObject.SetActive(true);
                if (completed != null)
                {
                    completed( obj ); 
                }
            };

            // The effect is created with a height of 0 and two callbacks: the set-up callback
            // below, which receives the new effect object, and animationCompleted.
            PresentationMapEffectModule effectModle = new PresentationMapEffectModule();

            // The set-up callback receives the created effect as an object and casts it to
            // LwfBase; the clip hooks registered here fire later, as the effect reaches each named
            // clip.
            Action<System.Object> setAnimationDelegateFunc = (obj) =>
            {
                // Eden 用
                LwfBase tLwfEffect = obj as LwfBase;


                #region LWF動物生成
                // LWF 次動物 生成
                GameObject goNextStep = new GameObject(
                        "Animal_" + baseMasterId + "_" + instanceId);
                // The next-step LWF is named after the master id and the instance id, and is built
                // from the same master id with the incremented step.
                LwfAnimal tAnimalNextStep = goNextStep.AddComponent<LwfAnimal>();
                tAnimalNextStep.Init(baseMasterId + "_"+ nextStep);

                // Actionで追加（アニメーション内で有効にする為、最初は非表示。アニメーションで表示状態にしないと表示されない）
                tAnimalNextStep.AddAction((System.Action)(() =>
                {
                   goNextStep.SetActive(false);
                }));
                #endregion

                #region エフェクトで使用する動物を指定
                // hook
                Ville.LwfMovieUtility.SetMovieDelegate( tLwfEffect,
                    "Animal1",
                    pMovie =>
                    {
                        // The base animal is attached into slot "Animal1" only when that clip
                        // fires; blinking is turned off and the animation is set to RUN at scale 1
                        // so that it matches the effect.
                        tLwfEffect.AttachLWF("Animal1", tAnimalBase, "base");
                        tAnimalBase.IsBlink = false;
                        // アニメーションを RUN にし、表情をリセット
                        tAnimalBase.lwf[ "Animal" ].GotoAndPlay( "RUN" );
                        tAnimalBase.lwf.property.ScaleTo( 1.0f, 1.0f );
                    });

                // hook
                Ville.LwfMovieUtility.SetMovieDelegate( tLwfEffect, 
                    "Animal2", 
                    pMovie =>
                    {
                        // Slot "Animal2" gets the material animal with the same reset of blink,
                        // animation and scale as the base.
                        tLwfEffect.AttachLWF("Animal2", tAnimalMaterial, "material");
                        tAnimalMaterial.IsBlink = false;
                        // アニメーションを RUN にし、表情をリセット
                        tAnimalMaterial.lwf[ "Animal" ].GotoAndPlay( "RUN" );
                        tAnimalMaterial.lwf.property.ScaleTo(1.0f, 1.0f);
                    });

                // hook
                Ville.LwfMovieUtility.SetMovieDelegate( tLwfEffect, 
                    "Animal3",
                    pMovie =>
                    {
                        
                        // The object has to be reactivated before it is attached, because the
                        // action queued on creation deactivated it.
                        goNextStep.SetActive(true);    // 表示状態にする　Add Action　参照
                        tLwfEffect.AttachLWF("Animal3", tAnimalNextStep, "next_step");
                        // スケールをリセット
                        tAnimalNextStep.lwf.property.ScaleTo(1.0f, 1.0f);
                    });
                #endregion
            };


            // 生成
            effectModle.SetData(
                PresentationMapEffectModule.EffectType.effect_animal_growth,
                x, y, z,
                0,
                setAnimationDelegateFunc,
                animationCompleted
            );

        }

        /// <summary>
        /// Returns the effect id from SetData; keep this id to pass to FinishTwinkleEffect. The
        /// effect sits half a grid Z margin in front of the cell's z and has zero height.
        /// </summary>
        public long StartTwinkleEffect(GridPosition position)
        {
            PresentationMapEffectModule effectModle = new PresentationMapEffectModule();
            return effectModle.SetData(
                PresentationMapEffectModule.EffectType.effect_animal_twinkle,
                position.ToPosition().x, position.ToPosition().y, position.ToPosition().z - GridPosition.MAP_GRID_Z_MARGIN / 2.0f,
                0,
                null,
                null
            );
        }

        /// <summary>
        /// Ends an effect by the id that StartTwinkleEffect returned; a fresh module instance is
        /// enough, because only the id identifies the effect.
        /// </summary>
        public void FinishTwinkleEffect(long instanceId)
        {
            PresentationMapEffectModule effectModle = new PresentationMapEffectModule();
            effectModle.EndEffect(instanceId, null);
        }

        /// <summary>
        /// Returns 0 without creating any effect when the animal has no map element on the view
        /// map; otherwise the heart is raised by the element's height.
        /// </summary>
        public long StartHeartEffect(long instanceId, GridPosition position)
        {
            LwfViewMap lwfMap = ViewEngine.GetInstance().Map;
            MapElement mapElemant = lwfMap.GetMapElement(typeof(PresentationAnimalModel), instanceId);
            if (mapElemant == null)
            {
                return 0;
            }
            PresentationMapEffectModule effectModle = new PresentationMapEffectModule();
            return effectModle.SetData(
                PresentationMapEffectModule.EffectType.effect_animal_heart,
                position.ToPosition().x, position.ToPosition().y, position.ToPosition().z - GridPosition.MAP_GRID_Z_MARGIN / 2.0f,
                GetHeight(typeof(PresentationAnimalModel), instanceId),
                null,
                null
            );
        }

        /// <summary>
        /// Ends an effect by the id that StartHeartEffect returned.
        /// </summary>
        public void FinishHeartEffect(long instanceId)
        {
            PresentationMapEffectModule effectModle = new PresentationMapEffectModule();
            effectModle.EndEffect(instanceId, null);
        }

        /// <summary>
        /// 成長に必要なLPを取得
        /// </summary>
        public int GetGrowthCost(long instanceId)
        {
            // The cost is GrowthLpBase times the step coefficient, rounded to the nearest 10 with
            // halves going up: 125 × 1.5 = 187.5 → 18.75 → 19 → 190, and 105 × 1.0 = 105 → 10.5 →
            // 11 → 110.
            UserAnimalModel userModel = UserAnimalModel.Get( instanceId, false );
            MasterAnimalModel masterModel = MasterAnimalModel.Get(userModel.AnimalMasterId);
            float coefficient = AnimalGrowthBalanceModel.Get(userModel.Step).Coefficient;
            return (int)( System.Math.Round( masterModel.GrowthLpBase * coefficient / 10.0, MidpointRounding.AwayFromZero ) * 10 );
        }

        /// <summary>
        /// 進化に必要なLPを取得
        /// </summary>
        public int GetEvolutionCost(long baseInstanceId, long materialInstanceId)
        {
            var baseAnimalModel = UserAnimalModel.Get( baseInstanceId, false );
            var materialAnimalModel = UserAnimalModel.Get( materialInstanceId, false );
            // A breeding master matches the pair in either order, base/material or material/base;
            // since && binds tighter than ||, the condition is two pair tests joined by OR.
            var breedingModels = MasterAnimalBreedingModel.Find().Where(delegate(MasterAnimalBreedingModel m)
            {
                return (m.BaseAnimalId == baseAnimalModel.AnimalMasterId
                && m.MaterialAnimalId == materialAnimalModel.AnimalMasterId
                || m.BaseAnimalId == materialAnimalModel.AnimalMasterId
                && m.MaterialAnimalId == baseAnimalModel.AnimalMasterId);
            });
            // If several rows match, the first one is used; if none match, EdenException is
            // thrown, so callers must handle it or only ask about valid pairs.
            var breedingModel = breedingModels.FirstOrDefault<MasterAnimalBreedingModel>();
            if (breedingModel == null)
            {
                throw new EdenException("MasterAnimalBreeding not found. baseInstanceId={0} materialInstanceId={1}", baseInstanceId, materialInstanceId);
            }
            return breedingModel.BreedLp;
        }

        /// <summary>
        /// 繁殖モデル更新
        /// </summary>
        public void UpdateUserModel(JsonData json, bool isNotify = true)
        {
            // A null or empty JSON object is ignored; otherwise all eight keys are read with no
            // check that each one is there.
            if( json == null || json.Count == 0 ) return;

            long   instanceId       = Convert.ToInt64( json[ "id" ].ToString() );
            int    islandMasterId   = Convert.ToInt32( json[ "island_master_id" ].ToString() );
            int    x                = Convert.ToInt32( json[ "x" ].ToString() );
            int    y                = Convert.ToInt32( json[ "y" ].ToString() );
            int    masterId         = Convert.ToInt32( json[ "breeding_master_id" ].ToString() );
            // ptime is kept as a string; getProgressTime later parses it as "yyyy-MM-dd HH:mm:ss",
            // accepting dashes or slashes as the date separator.
            string pTime            =                  json[ "ptime" ].ToString();
            int    reduction        = Convert.ToInt32( json[ "reduction" ].ToString() );
            int    step             = Convert.ToInt32( json[ "step" ].ToString() );

            // Every field is overwritten from the JSON, and the record is then saved with the
            // caller's notify flag.
            UserBreedingModel model = UserBreedingModel.Get( instanceId );
            model.Id                = instanceId;
            model.X                 = x;
            model.Y                 = y;
            model.BreedingMasterId  = masterId;
            model.IslandMasterId    = islandMasterId;
            model.Ptime             = pTime;
            model.Reduction         = reduction;
            model.Step              = step;

            model.Save( isNotify );

        }

        /// <summary>
        /// 指定された動物idをきっかけに通知ボタンを表示する
        /// </summary>
        public void CheckAndAddAnimalIconAction(long instanceId)
        {
            // Only records at step 2 get the icon; the count, rest-time and birth checks in this
            // class look only at step 1 records.
            if (UserBreedingModel.Get(instanceId).Step == 2)
            {
                AddAnimalIconAction(instanceId);
            }
        }

        /// <summary>
        /// 動物繁殖モデル更新
        /// </summary>
        public void UpdateBreedingModel(JsonData json)
        {
            if( json == null || json.Count == 0 ) return;

            // The single breeding model is overwritten; IsInEvolution is always reset to false,
            // and the id list is replaced so that ids from an earlier update do not carry over.
            AnimalBreedingModel model = AnimalBreedingModel.Get();
            model.BaseInstanceId        = Convert.ToInt32( json[ "base_instance_id" ].ToString() );
            model.MaterialInstanceId    = Convert.ToInt32( json[ "material_instance_id" ].ToString() );
            model.RetryCount            = Convert.ToInt32( json[ "retry_count" ].ToString() );
            model.IsEnd                 = Convert.ToInt32( json[ "is_end" ].ToString() );
            model.IsInEvolution         = false;
            model.BreedingMasterIds     = new List<int>();

            // A missing or empty breeding_master_ids array leaves the list empty; each element is
            // converted from its string form to an int.
            if ( json[ "breeding_master_ids" ] != null
                && json[ "breeding_master_ids" ].Count > 0)
            {
                foreach (JsonData tMasterData in json[ "breeding_master_ids" ])
                {
                    model.BreedingMasterIds.Add(Convert.ToInt32( tMasterData.ToString()));
                }
            }

            model.Save( isNotify: false );
        }

        /// <summary>
        /// 動物繁殖数取得
        /// </summary>
        public int GetBreedingCount()
        {
            // Counts step 1 records on the island that is currently active; records on other
            // islands are not counted.
            var breedingModels = UserBreedingModel.Find().Where(delegate(UserBreedingModel m)
            {
                return m.Step == 1 && m.IslandMasterId == EdenUserModel.Get().ActiveIslandId;
            });
            return breedingModels.Count();
        }

        /// <summary>
        /// 一番早く生まれる動物を取得
        /// </summary>
        public bool GetShortestRestTime(out long instanceId)
        {
            // requiresUpdateMinimum makes the first record seed the minimum. The comparison is
            // strict, so on a tie the earlier record wins: rest times 300, 120, 120 select the
            // second record.
            var isFound = false;
            var requiresUpdateMinimum = true;
            int minimumTime = 0;

            // When no step 1 record exists on the active island, the method returns false and
            // instanceId stays 0.
            instanceId = 0;
            var breedingModels = UserBreedingModel.Find().Where(delegate(UserBreedingModel m)
            {
                return m.Step == 1 && m.IslandMasterId == EdenUserModel.Get().ActiveIslandId;
            });
            foreach (var breedingModel in breedingModels)
            {
                long id = breedingModel.Id;
                var masterBreedingModel = MasterAnimalBreedingModel.Get(breedingModel.BreedingMasterId);
                int restTime = GetRestTime(breedingModel.Ptime, breedingModel.Reduction, masterBreedingModel.BreedTime);
                if (requiresUpdateMinimum || minimumTime > restTime)
                {
                    instanceId = id;
                    minimumTime = restTime;
                    requiresUpdateMinimum = false;
                }
                isFound = true;
            }
            return isFound;
        }

        /// <summary>
        /// 卵を孵化するために必要なジェム数取得
        /// </summary>
        public int GetRequiredGemToBorn(long instanceId)
        {
            // The gem price comes from the balance model using the rest time, which GetRestTime
            // floors at 0 for eggs that are already finished.
            var breedingModel = UserBreedingModel.Get(instanceId);
            var masterBreedingModel = MasterAnimalBreedingModel.Get(breedingModel.BreedingMasterId);
            int restTime = GetRestTime(breedingModel.Ptime, breedingModel.Reduction, masterBreedingModel.BreedTime);
            return UserBalanceModel.Get().GetGemNumByRestTime(restTime);
        }

        /// <summary>
        /// 誕生までの経過時間を取得
        /// </summary>
        private int getProgressTime(string pTime, int reduction)
        {
            // Dashes are turned into slashes so that both date styles fit one ParseExact format; a
            // string in any other format makes ParseExact throw FormatException.
            string tpTime = pTime.Replace("-", "/");
            DateTime pTimeDt = DateTime.ParseExact(tpTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            DateTime coeTime = new TimeModule().GetCurrentTime();

            TimeSpan p = coeTime - pTimeDt;
            // Elapsed seconds are now − ptime + reduction, truncated to int; ptime 10:00:00, now
            // 10:05:00 and reduction 60 give 300 + 60 = 360.
            return (int)(p + TimeSpan.FromSeconds((double) reduction)).TotalSeconds;
        }

        /// <summary>
        /// 卵の誕生までの残り時間を取得
        /// </summary>
        public int GetRestTime(string pTime, int reduction, int requiredTime)
        {
            // The rest time is required − progress, floored at 0; required 600 with progress 360
            // gives 240, and progress 700 gives 0.
            int restTime = requiredTime - getProgressTime(pTime, reduction);
            if (restTime < 0)
            {
                restTime = 0;
            }
            return restTime;
        }

        /// <summary>
        /// 卵の誕生の進捗率[0-100]%を取得
        /// </summary>
        public int GetProgress(long instanceId)
        {
            // A missing record, or one with Id 0, reports 0%.
            var obj = UserBreedingModel.Get(instanceId, false);
            if (obj == null || obj.Id == 0)
            {
                return 0;
            }
            var model = MasterAnimalBreedingModel.Get(obj.BreedingMasterId);
            float requiredTime = model.BreedTime;
            float progressTime = getProgressTime(obj.Ptime, obj.Reduction);
            // A zero or negative BreedTime returns 0 before any division; ptime has already been
            // parsed by this point.
            if(requiredTime <= 0)
            {
                return 0;
            }

            // The ratio is truncated to a whole percent and clamped to 0–100: 360 / 600 gives 60,
            // and 700 / 600 gives 116, which becomes 100.
            float remainRate = progressTime / requiredTime;  // 比率
            int progress = (int)(remainRate * 100f);  // % 表示
            if (progress < 0)
            {
                progress = 0;
            }
            if (progress > 100)
            {
                progress = 100;
            }
            return progress;
        }

        /// <summary>
        /// 高さを取得
        /// </summary>
        public float GetHeight(Type type, long instanceId)
        {
            // With no map element for the type and id, a warning is logged and the height is 0, so
            // effects placed with it sit at ground level.
            LwfViewMap lwfMap = ViewEngine.GetInstance().Map;
            MapElement mapElemant = lwfMap.GetMapElement(type, instanceId);
            float height = 0;
            if (mapElemant != null)
            {
                height = mapElemant.Height();
            }
            else
            {
                ErrorEngine.LogWarning("mapElement is null.", new System.Object[]{});
            }
            return height;
        }

        /// <summary>
        /// 動物アイコンが表示されているかどうか
        /// </summary>
        public bool HasAnimalIcon(long instanceId)
        {
            // Returns true only when the breeding map element has an LwfEffect whose object name
            // contains "effect_animal_encounter"; only the first LwfEffect that
            // GetComponentInChildren finds is checked.
            UserBreedingModel animalModel = UserBreedingModel.Get(instanceId, false);
            if (animalModel == null)
            {
                return false;
            }

            LwfViewMap lwfMap = ViewEngine.GetInstance().Map;
            MapElement mapElemant = lwfMap.GetMapElement(typeof(PresentationBreedingModel), instanceId);
            if (mapElemant == null)
            {
                return false;
            }
            LwfEffect effect = mapElemant.Lwf.gameObject.GetComponentInChildren<LwfEffect>();
            if (effect == null)
            {
                return false;
            }
            string name = effect.transform.gameObject.name;
            if (name.Contains("effect_animal_encounter"))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// 動物アイコン表示アクション追加
        /// </summary>
        public void AddAnimalIconAction(long instanceId)
        {
            // Returns early when the icon is already shown, so a repeat call does not stack a
            // second encounter effect.
            if (HasAnimalIcon(instanceId))
            {
                return;
            }
            UserBreedingModel animalModel = UserBreedingModel.Get(instanceId, false);
            if (animalModel == null)
            {
                return;
            }

            LwfViewMap viewMap = ViewEngine.GetInstance().Map;
            // The callback is registered with the view map rather than run here, and it checks
            // again for the map element before it uses it.
            Action callBackFun = () =>
            {
                MapElement mapElemant = viewMap.GetMapElement(typeof(PresentationBreedingModel), instanceId);
                if (mapElemant == null)
                {
                    return;
                }
                PresentationBreedingModel presentation = PresentationBreedingModel.Get(instanceId);
                PresentationMapEffectModule effectModel = new PresentationMapEffectModule();
                effectModel.SetData(
                    PresentationMapEffectModule.EffectType.effect_animal_encounter,
                    presentation.PositionX, presentation.PositionY, presentation.PositionZ,
                    GetHeight(typeof(PresentationBreedingModel), instanceId),
                    (obj) =>
                    {
                        LwfBase tLwfEffect = obj as LwfBase;
                        // The effect is parented under the breeding element's LWF, which is how
                        // HasAnimalIcon and SetAnimalIconLabel later find it through
                        // GetComponentInChildren.
                        tLwfEffect.gameObject.transform.parent = mapElemant.Lwf.gameObject.transform;
                        tLwfEffect.SetEventHandler("TapStart", (movie, button) =>
                        {
                            SoundEngine.GetInstance().PlaySE("Code.AnimalIconPress");
                        });
                        // Releasing a tap on the icon selects the breeding element through
                        // ActiveMapElementModule; pressing only plays the sound.
                        tLwfEffect.ColliderReleaseAction = (subObj) =>
                        {
                            new ActiveMapElementModule().SetByBreedingInstanceId(instanceId);
                        };
                    },
                    (obj) =>
                    {
                    }
                );
            };
            viewMap.AddCallBack(typeof(PresentationBreedingModel), instanceId, callBackFun);
        }

        /// <summary>
        /// 本日誕生の看板の用意
        /// </summary>
        public void FinishAnimalIcon(long instanceId)
        {
            SetAnimalIconLabel(instanceId, "DONE_START");
        }

        /// <summary>
        /// 動物誕生アイコンのアニメーションをループ再生にする
        /// </summary>
        public void RestartAnimalIcon(long instanceId)
        {
            SetAnimalIconLabel(instanceId, "LOOP");
        }

        /// <summary>
        /// 動物誕生アイコンのアニメーションをタップ再生にする
        /// </summary>
        public void TapAnimalIcon(long instanceId)
        {
            SetAnimalIconLabel(instanceId, "TAP");
        }

        /// <summary>
        /// Registers a callback that jumps the icon's "Effect" movie to the given label. It does
        /// nothing when the record, the map element, the LwfEffect or the "Effect" movie is
        /// missing.
        /// </summary>
        private void SetAnimalIconLabel(long instanceId, string label)
        {
            UserBreedingModel animalModel = UserBreedingModel.Get(instanceId, false);
            if (animalModel == null)
            {
                return;
            }

            LwfViewMap viewMap = ViewEngine.GetInstance().Map;
            Action callBackFun = () =>
            {
                MapElement mapElemant = viewMap.GetMapElement(typeof(PresentationBreedingModel), instanceId);
                if (mapElemant == null)
                {
                    return;
                }
                LwfEffect effect = mapElemant.Lwf.gameObject.GetComponentInChildren<LwfEffect>();
                if (effect == null)
                {
                    return;
                }
                if (effect.lwf["Effect"] != null)
                {
                    effect.lwf["Effect"].GotoAndPlay(label);
                }
            };
            viewMap.AddCallBack(typeof(PresentationBreedingModel), instanceId, callBackFun);
        }

        /// <summary>
        /// Returns true as soon as any step 1 record, on any island, has elapsed time at or past
        /// its BreedTime. Unlike the count methods it does not filter by the active island, and the
        /// variable restTime holds elapsed seconds.
        /// </summary>
        public bool IsBornModel()
        {
            // 孵化対象のモデルがあるかを検索
            var breedingModels = UserBreedingModel.Find().Where(delegate(UserBreedingModel m)
            {
                return m.Step == 1;
            });
            foreach (var breedingModel in breedingModels)
            {
                var masterBreedingModel = MasterAnimalBreedingModel.Get(breedingModel.BreedingMasterId);
                int restTime = this.getProgressTime(breedingModel.Ptime, breedingModel.Reduction);
                if (restTime >= masterBreedingModel.BreedTime)
                {
                    return true;
                }
            }
            // 見つからなかった
            return false;
        }
    }
}
