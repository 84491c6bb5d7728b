-- Schema of the game's configuration tables (game.db): the tables and columns that the Dals read.
CREATE TABLE AIScriptConfig (Id INTEGER, FirstWeapon TEXT, SecondWeapon TEXT, LHand TEXT, RHand TEXT, Particle TEXT, GunPos TEXT, Sample_ParSpark TEXT, ObjHead TEXT);
CREATE TABLE Advanced (type INTEGER, colorLevel INTEGER, coefficient REAL);
CREATE TABLE challengemonster (sectionId INTEGER, sectiontype INTEGER, monsterId INTEGER, level INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE coefficient (type INTEGER, grade TEXT, star INTEGER, coefficient REAL);
CREATE TABLE consume (id INTEGER, name TEXT, type INTEGER, descript TEXT, iconname TEXT, superimPosition INTEGER, colorlv INTEGER);
CREATE TABLE consumeprop (consumeId INTEGER, propId INTEGER, propValue REAL);
CREATE TABLE defend (id INTEGER, name TEXT, initLevel INTEGER, levelLimit INTEGER);
CREATE TABLE defendcomponent (id INTEGER, name TEXT, type INTEGER, qualityId INTEGER, descript TEXT, iconname TEXT, superimPosition INTEGER);
CREATE TABLE defendlevelprop (userType INTEGER, level INTEGER, grade TEXT, componentType INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE defendpropinitval (userType INTEGER, defendId INTEGER, grade TEXT, propKey TEXT, propVal REAL);
CREATE TABLE defendupgradecostresource (userType INTEGER, grade TEXT, defendTypeId INTEGER, level INTEGER, resourceId INTEGER, resourceNum INTEGER);
CREATE TABLE defendupgradematerials (userType INTEGER, grade TEXT, defendTypeId INTEGER, level INTEGER, qualityId INTEGER, number INTEGER);
CREATE TABLE employeelevelprop (level INTEGER, grade TEXT, propKey TEXT, propVal REAL);
CREATE TABLE employeestarlevelprop (starLevel INTEGER, grade TEXT, propKey TEXT, propVal REAL);
CREATE TABLE employexpval (level INTEGER, grade TEXT, expVal INTEGER, reourceId INTEGER, recourceNum INTEGER);
CREATE TABLE employfightcellunlock (fightCell INTEGER, needUserLevel INTEGER, needVIPLevel INTEGER);
CREATE TABLE employlevelmapstar (level INTEGER, starLevel INTEGER, qualityId INTEGER, empStarLevel INTEGER, empCount INTEGER, needResourceId INTEGER, needResourceNum INTEGER);
CREATE TABLE employprop (id INTEGER, name TEXT, descript TEXT, weaponType INTEGER, grade TEXT, skillIds TEXT, defaultWeapon INTEGER, initStarLevel INTEGER, starLevelLimit INTEGER, initLevel INTEGER, levelLimit INTEGER, canBuy INTEGER, buyInitStarLevl INTEGER, buyInitLevel INTEGER, isNewPlayerDefault INTEGER, image TEXT);
-- empoyeeskill: read with select *, columns not known from the code
CREATE TABLE empoyeeskillprop (skillId INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE fightcalcbase (propKey TEXT, propVal REAL);
CREATE TABLE gameproptype (propKey TEXT, propName TEXT, targetObject INTEGER, calcBaseVal REAL);
CREATE TABLE GameRuleConfig (GameModel INTEGER, Rule TEXT, Reward TEXT);
CREATE TABLE GameSettingConfig (Id INTEGER, MechaMode INTEGER, CameraLimitX REAL, CameraLimitY REAL, IsUseVisual TEXT);
CREATE TABLE gradeconfig (grade TEXT, orderIndex INTEGER);
CREATE TABLE leadupgradereward (level INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE LevelResourcesConfig (Id INTEGER, Tips TEXT, AIList TEXT, Scene TEXT, LightMapping TEXT, LightProbs TEXT, Skybox TEXT, Weather TEXT);
CREATE TABLE localization (id INTEGER, language TEXT, content TEXT);
CREATE TABLE materialsprice (materialsType INTEGER, materialsId INTEGER, resourceId INTEGER, priceType INTEGER, price INTEGER, discount REAL);
-- mechabasedataconfig: read with select *, columns not known from the code
-- mechacannonbasedataconfig: read with select *, columns not known from the code
-- mechacannonupgradeconfig: read with select *, columns not known from the code
-- mechalevelupgradeconfig: read with select *, columns not known from the code
-- mechamaterialconfig: read with select *, columns not known from the code
-- mechaskillbasedataconfig: read with select *, columns not known from the code
-- mechaskillleveldataconfig: read with select *, columns not known from the code
-- mechastareffectconfig: read with select *, columns not known from the code
-- mechastarupgradeconfig: read with select *, columns not known from the code
-- mechaunitupgradeconfig: read with select *, columns not known from the code
CREATE TABLE mfweaponbaseinfo (id INTEGER, weaponCode TEXT, name TEXT, weaponType INTEGER, initLevel INTEGER, levelLimit INTEGER, initColorLevel INTEGER, colorLevelLimit INTEGER, starLevel INTEGER, descript TEXT, image TEXT);
CREATE TABLE mfweaponcolorlevelprop (colorLevel INTEGER, starLevel INTEGER, propkey TEXT, propVal REAL);
CREATE TABLE mfweaponcomponent (id INTEGER, name TEXT, type INTEGER, weaponType INTEGER, colorLevel INTEGER, descript TEXT, iconname TEXT, superimPosition INTEGER);
CREATE TABLE mfweaponcomponentlevelprop (level INTEGER, starLevel INTEGER, componentType INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE mfweaponcomponentpropinitval (weaponId INTEGER, componentId INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE mfweaponcomponentupgradecost (type INTEGER, starLevel INTEGER, level INTEGER, matColorLevel INTEGER, number INTEGER);
CREATE TABLE mfweaponcomupgradecostresource (componentType INTEGER, starLevel INTEGER, level INTEGER, resourceId INTEGER, resourceNum INTEGER);
CREATE TABLE mfweaponfragment (id INTEGER, name TEXT, weaponId INTEGER, number INTEGER, colorLevel INTEGER, descript TEXT, iconname TEXT, superimPosition INTEGER);
CREATE TABLE mfweaponlevelprop (level INTEGER, starLevel INTEGER, propkey TEXT, propVal REAL);
CREATE TABLE mfweaponpropinitval (weaponId INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE mfweaponupgradeconfig (level INTEGER, starLevel INTEGER, needExpVal INTEGER, needResourceId INTEGER, needResourceVal INTEGER);
-- MissionInfo: read with select *, columns not known from the code
CREATE TABLE newmfweaponcolorlevelprop (weaponid INTEGER, colorlv INTEGER, propkey TEXT, propVal REAL);
CREATE TABLE nicknamesensitive (word TEXT);
CREATE TABLE playernicknamelib (id INTEGER, firstName TEXT, lastName TEXT);
CREATE TABLE playerupgraderewardbattery (beginLevel INTEGER, endLevel INTEGER, batteryVal INTEGER);
CREATE TABLE protagonistexpval (level INTEGER, expVal INTEGER);
CREATE TABLE protagonistprop (id INTEGER, name TEXT, descript TEXT, initLevel INTEGER, levelLimit INTEGER, initMilitaryRank INTEGER, initGrade INTEGER, initBattery INTEGER, grade TEXT, image TEXT);
CREATE TABLE pvesectionmonsterprop (sectionId INTEGER, chapter INTEGER, section INTEGER, isSpecial TEXT, hardType INTEGER, monsterId INTEGER, level INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE pvesectiontaskconfig (chapter INTEGER, section INTEGER, isSpecial TEXT, taskId INTEGER, description TEXT, damageWay INTEGER, targetEnemyId INTEGER, targetAiId INTEGER, usePropId INTEGER, useWeaponId INTEGER, number INTEGER);
-- RandomGiftBoxConfig: read with select *, columns not known from the code
-- RecruitSpecialPracticeConfig: read with select *, columns not known from the code
CREATE TABLE resourcetype (resourceId INTEGER, resourceName TEXT, descript TEXT, quality INTEGER, iconname TEXT, resourceCode TEXT);
CREATE TABLE sectionbuffer (id INTEGER, name TEXT, buyLimit INTEGER, descript TEXT, iconname TEXT, superimPosition INTEGER);
CREATE TABLE sectionbufferprop (id INTEGER, propId INTEGER, propDesc TEXT, target INTEGER, propKey TEXT, percent REAL);
CREATE TABLE systemconfig (strKey TEXT, value TEXT);
CREATE TABLE systempresentbatteryconfig (id INTEGER, descript TEXT, startHour INTEGER, endHour INTEGER, batteryVal INTEGER);
CREATE TABLE topweaponprop (weaponId INTEGER, propkey TEXT, propVal REAL);
-- VIPGiftBag: read with select *, columns not known from the code
-- VIPInfo: read with select *, columns not known from the code
CREATE TABLE weaponbaseinfo (id INTEGER, weaponCode TEXT, name TEXT, weaoneType INTEGER, initLevel INTEGER, levelLimit INTEGER, initStarLevel INTEGER, starLevelLimit INTEGER, grade TEXT, descript TEXT, image TEXT);
CREATE TABLE weaponcomponent (id INTEGER, name TEXT, type INTEGER, weaponType INTEGER, qualityId INTEGER, descript TEXT, iconname TEXT, superimPosition INTEGER);
CREATE TABLE weaponcomponentlevelprop (level INTEGER, grade TEXT, componentType INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE weaponcomponentpropinitval (weaponId INTEGER, componentId INTEGER, grade TEXT, propKey TEXT, propVal REAL);
CREATE TABLE weaponcomponenttype (id INTEGER, name TEXT, weaponType INTEGER, initLevel INTEGER, type INTEGER);
CREATE TABLE weaponcomponentupgradecost (type INTEGER, grade TEXT, level INTEGER, qualityId INTEGER, number INTEGER);
CREATE TABLE weaponcomupgradecostresource (componentType INTEGER, grade TEXT, level INTEGER, resourceId INTEGER, resourceNum INTEGER);
CREATE TABLE weaponfragment (id INTEGER, name TEXT, weaponId INTEGER, number INTEGER, starLevel INTEGER, descript TEXT, iconname TEXT, superimPosition INTEGER);
CREATE TABLE weaponlevelprop (level INTEGER, grade TEXT, propkey TEXT, propVal REAL);
CREATE TABLE weaponstarlevelprop (starLevel INTEGER, grade TEXT, propkey TEXT, propVal REAL);
CREATE TABLE weapontypepropinitval (weaponType INTEGER, propKey TEXT, propVal REAL);
CREATE TABLE weaponupgradestarcost (starLevel INTEGER, grade TEXT, needResourceId INTEGER, needResourceVal INTEGER);
