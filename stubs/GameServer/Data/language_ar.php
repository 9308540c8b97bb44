{ "Version": 1, "CurrentLanguage": "Arabic", "Dictionary": { "Pouch of Gems": "كيس الجواهر", "Chest of Gems": "صندوق الجواهر", "Login": "تسجيل الدخول" } }
