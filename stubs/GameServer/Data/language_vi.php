{ "Version": 1, "CurrentLanguage": "Vietnamese", "Dictionary": { "Pouch of Gems": "Túi đá quý", "Chest of Gems": "Rương đá quý", "Login": "Đăng nhập" } }
