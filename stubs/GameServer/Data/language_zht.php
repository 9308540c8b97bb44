{ "Version": 1, "CurrentLanguage": "ChineseTraditional", "Dictionary": { "Pouch of Gems": "一袋寶石", "Sack of Gems": "一麻袋寶石", "Chest of Gems": "一箱寶石", "Login": "登錄" } }
