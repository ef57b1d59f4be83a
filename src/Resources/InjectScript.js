(function () {{
    var style = document.createElement('style');
    style.appendChild(document.createTextNode('{0}'));
    document.head.appendChild(style);
}})();
